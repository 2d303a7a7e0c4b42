/*
 * In the editor only, ticking make_data makes the next Update record this object's parent name,
 * local pose, the renderer's light-probe anchor name and a skinned mesh's bone names, then clears
 * the flag. The slots array is left as set by hand.
 */
using UnityEngine;

namespace TelteLor.Scene
{
	[ExecuteInEditMode]
	public class RigData : MonoBehaviour
	{
		// params
		public bool		make_data= false;

		public string[]	slots;
		public string	target;

		public Vector3	local_position;
		public Vector3	local_scale;
		public	Quaternion	local_rot;

		public string[]	bones;
		public string	lightProbeAnchor;

		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
			if (Application.isPlaying)
				return;

			if (make_data)
			{
				MakeData();
				make_data	= false;
			}
		}

		void MakeData()
		{
			// Needs a parent, and lightProbeAnchor keeps its old value when there is no renderer
			// or no anchor.
			target		= transform.parent.gameObject.name;

			local_position	= transform.localPosition;
			local_scale		= transform.localScale;
			local_rot		= transform.localRotation;

			bones			= null;

			Renderer	renderer= GetComponent<Renderer>();
			if (renderer != null)
			{
				if (renderer.lightProbeAnchor != null)
				{
					lightProbeAnchor	= renderer.lightProbeAnchor.gameObject.name;
				}
			}

			SkinnedMeshRenderer	sk	= GetComponent<SkinnedMeshRenderer>();
			if (sk != null)
			{
				bones		= new string[sk.bones.Length];
			
				for(int i = 0; i < sk.bones.Length; ++i)
				{
					bones[i]	= sk.bones[i].gameObject.name;
				}
			}
		}
	}
}
