/*
 * Base for effects that act once at a set moment, given as seconds or as frame counts at 30 or 60
 * fps. In edit mode Update keeps the three forms in step. In play mode Start arms fire_time as
 * Time.time plus event_time, and Update calls the overridable FireNow once that time passes.
 */
using UnityEngine;

namespace GarriNex.Effect
{
    /// <summary>
    /// 유니티 이벤트를 발생시키지는 않는다.
    /// </summary>
    [ExecuteInEditMode]
    public class Effect_EventBase : MonoBehaviour
    {
        public float event_time;
        public float event_frame_30;
        public float event_frame_60;

        private float last_event_time;
        private float last_event_frame_30;
        private float last_event_frame_60;

        /// <summary>
        /// Absolute time to fire; 0 means fired or disarmed.
        /// </summary>
        private float fire_time;
        // Use this for initialization
        public virtual void Start()
        {
            ResetFireTime();
        }

        /// <summary>
        /// Calling this again after firing re-arms the event, event_time seconds from now.
        /// </summary>
        public void ResetFireTime()
        {
            fire_time = Time.time + event_time;
        }

        // Update is called once per frame
        public virtual void Update()
        {
            if (!Application.isPlaying)
            {
                if (last_event_time != event_time)
                {
                    // For example, event_time 0.5 gives frame values 15 and 30; editing
                    // event_frame_60 to 90 gives 1.5 s and 45 at 30 fps.
                    event_frame_30 = event_time * 30.0f;
                    event_frame_60 = event_time * 60.0f;

                    last_event_time = event_time;
                    last_event_frame_30 = event_frame_30;
                    last_event_frame_60 = event_frame_60;
                }

                if (last_event_frame_30 != event_frame_30)
                {
                    event_time = (event_frame_30 / 30.0f);
                    event_frame_60 = event_time * 60.0f;

                    last_event_time = event_time;
                    last_event_frame_30 = event_frame_30;
                    last_event_frame_60 = event_frame_60;
                }

                if (last_event_frame_60 != event_frame_60)
                {
                    event_time = (event_frame_60 / 60.0f);
                    event_frame_30 = event_time * 30.0f;

                    last_event_time = event_time;
                    last_event_frame_30 = event_frame_30;
                    last_event_frame_60 = event_frame_60;
                }
            }
            else
            {
                // fire_time is zeroed after FireNow returns, so a ResetFireTime call made from
                // inside FireNow is undone.
                if (Time.time >= fire_time && fire_time != 0f)
                {
                    FireNow();
                    fire_time = 0f;
                }
            }
        }

        public virtual void FireNow()
        {
        }
        public Effect_BasicParam Find_BasicParam()
        {
            return Effect_BasicParam.Find_BasicParam(transform);
        }
    }
}
