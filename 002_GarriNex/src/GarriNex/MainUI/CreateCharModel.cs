/*
 * Loops a character model between two stand animations: it crossfades to "stand01" for a random 2
 * to 3 seconds, then queues "stand02" once and waits as long as AniModule reports before going
 * back to the first one.
 */
using UnityEngine;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
	public class CreateCharModel : MonoBehaviour
	{
		AniModule ds_ani;
		void Start()
		{
			ds_ani = GetComponent<AniModule>();
			ani = animation;

			Start_Stand();
		}

		Animation ani;
		enum Step
		{
			Stand,
			Idle
		}
		Step step = Step.Stand;
		float step_end_time;

		void Update()
		{
			switch (step)
			{
				case Step.Stand:
					Process_Stand();
					break;
				case Step.Idle:
					Process_Idle();
					break;
			}
		}

		void Start_Stand()
		{
			step = Step.Stand;
			step_end_time = Time.time + Random.Range(2.0f, 3.0f);
		}
		void Process_Stand()
		{
			if (Time.time >= step_end_time)
			{
				Start_Idle();
				return;
			}
			ani.CrossFade("stand01");
		}

		void Start_Idle()
		{
			// If there is no "stand02" clip, the model starts another stand phase and never enters
			// Idle.
			if (ani["stand02"] == null)
			{
				Start_Stand();
				return;
			}
			step = Step.Idle;
			step_end_time = Time.time + ds_ani.CrossFadeQueued("stand02", 0.05f);
		}
		void Process_Idle()
		{
			if (Time.time >= step_end_time)
			{
				Start_Stand();
			}
		}

}
}
