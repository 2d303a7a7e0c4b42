using UnityEngine;

namespace TelteLor.Scene
{
	// Object 옷긔
	[ExecuteInEditMode]
	public class ObjHide : MonoBehaviour 
	{
		// params
		public float		start_delay_time = 0;
		public GameObject	hide_object;

		float next_time;
		bool bRun = false;
		// MonoBehaviour //////////////////

		// Use this for initialization
		void Awake () 
		{
			bRun = true;
			// The delay counts from Awake, not from when the object is enabled.
			next_time = Time.time + start_delay_time;
		}

		// Update is called once per frame
		void Update ()
		{
			if (bRun)
			{
				if (Time.time < next_time)
				{
					return;
				}

				// Runs only once; bRun stays false afterwards, so re-enabling does not hide the
				// object again.
				hide_object.SetActive(false);
				bRun = false;
			}
		}
	}
}
