/*
 * Slides the object's local position between two points: setting SlideIn picks the target and
 * tells an optional receiver on change, then Update steps there each frame.
 */
using UnityEngine;

namespace GarriNex.MainUI {
	public class SlideInOutControl : MonoBehaviour {
		public Vector3 slide_in_pos;
		public Vector3 slide_out_pos;
		public float speed = 1.0f;

		bool _slide_in = false;
		bool _is_sliding = false;

		public bool IsSliding {
			get { return _is_sliding; }
		}
		Vector3 TargetPosition {
			get {
				if( _slide_in ) return slide_in_pos;
				return slide_out_pos;
			}
		}
		GameObject callback_tartet;
		string callback;
		public void SetCallback( GameObject obj, string callback_name ) {
			callback_tartet = obj;
			callback = callback_name;
		}

		void Awake(){
			// Starts at the out position, matching _slide_in's false default.
			transform.localPosition = slide_out_pos;
		}

		public bool SlideIn {
			get
			{
				return _slide_in;
			}
			set
			{
				// The receiver hears only real changes; setting the same value still restarts
				// sliding below.
				if (_slide_in != value) {
					if (_slide_in)
					{
						if (callback_tartet != null && !string.IsNullOrEmpty(callback))
						{
							callback_tartet.SendMessage( callback, value );
						}
					}
					else
					{
						if (callback_tartet != null && !string.IsNullOrEmpty(callback))
						{
							callback_tartet.SendMessage( callback, value );
						}
					}
				}
				
				_slide_in = value;
				_is_sliding = true;
			}
		}
		void Update()
		{
			if (_is_sliding)
			{
				// Covers at most speed units per second, e.g. speed 2 over a 0.5 s frame moves 1
				// unit.
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, TargetPosition, Time.deltaTime * speed);

				// MoveTowards lands exactly on the target once within reach, so equality ends the
				// slide.
				if (TargetPosition == transform.localPosition)
				{
					_is_sliding = false;
				}
			}
		}
	}
}
