/*
 * Animates a displayed number toward a target value. SetValue sets the speed to the remaining
 * difference times a multiplier (3 by default), per second. Each frame moves by that speed times
 * deltaTime, truncated, with at least one unit in the direction of travel, and the value is
 * clamped at the target. The text uses "N0" formatting with group separators, and Lock pauses the
 * animation.
 */
using UnityEngine;

namespace TelteLor.UI
{
	[RequireComponent(typeof(TextLabel))]
	public class NumberTextLabel : MonoBehaviour
	{
		private TextLabel ds_text;
		/// <summary>
		/// Starts at −1, so a first SetValue(100) without SetValueNow counts up from −1.
		/// </summary>
		private long cur_value=-1;
		private long target_value=-1;
		private long ani_speed;
		private bool locked;
		
		public void Lock(){
			locked = true;
		}
		
		public void Unlock(){
			locked = false;
		}
		
		void Awake()
		{
			ds_text = GetComponent<TextLabel>();
			locked = false;
		}

		void Start()
		{
		}

		void Update()
		{
			if(!locked){
				if (target_value != cur_value) {
					long move_value = (long)(ani_speed * Time.deltaTime);
					// Example: a difference of 10 at multiplier 3 gives 30 per second. At 60 fps
					// that is 0.5 per frame, which truncates to 0, so the step becomes 1 and the
					// animation takes 10 frames.
					if (move_value == 0) {
						if (ani_speed < 0)
							move_value = -1;
						else
							move_value = 1;
					}
					cur_value += move_value;
					if (move_value > 0 && cur_value > target_value) {
						cur_value = target_value;
					} else if (move_value < 0 && cur_value < target_value) {
						cur_value = target_value;
					}
					ds_text.SetText(cur_value.ToString("N0"));
				}
			}
		}

		public void SetValue(long v)
		{
			target_value = v;
			ani_speed = (target_value - cur_value) * 3;
		}
		public void SetValue(long v, long speed_multi)
		{
			target_value = v;
			ani_speed = (target_value - cur_value) * speed_multi;
		}
		
		public void SetValueNow(long v)
		{
			cur_value = target_value = v;
			// Fetches the label again so SetValueNow works even when called before Awake has run.
			ds_text = GetComponent<TextLabel>();
			ds_text.SetText(cur_value.ToString("N0"));
		}

		public void SetValue_StartEnd(long s, long t)
		{
			SetValueNow(s);
			SetValue(t);
		}

		public bool IsAniEnd()
		{
			return target_value == cur_value;
		}
		public long GetCurValue()
		{
			return cur_value;
		}
	}
}
