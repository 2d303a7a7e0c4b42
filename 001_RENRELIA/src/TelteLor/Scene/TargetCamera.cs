using UnityEngine;

namespace TelteLor.Scene
{
	// 원하는 타겟을 바라보기 위한 카메라..
	[ExecuteInEditMode]
	public class TargetCamera : MonoBehaviour
	{
		// params
		public Transform camera_pos;
		public Transform camera_target;

		Transform		tr;

		/// <summary>
		/// Follows the action camera's bones (the camera at pos, looking at target); null stops.
		/// </summary>
		public void SetFollowActionTarget(Transform pos, Transform target)
		{
			camera_pos = pos;
			camera_target = target;
		}

		// MonoBehaviour..

		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}

		/// <summary>
		/// Runs in LateUpdate so the camera follows both transforms after they have moved this
		/// frame.
		/// </summary>
		void LateUpdate()
		{
			if (camera_pos == null || camera_target == null)
				return;

			Vector3		dest		= camera_target.position - camera_pos.position;

			// If the two positions are the same, the direction is zero and LookRotation gives no
			// usable rotation.
			Quaternion	rot			= Quaternion.LookRotation(dest);

			if (tr == null)
				tr		= transform;

			tr.position	= camera_pos.position;
			tr.rotation	= rot;
		}
	}
}
