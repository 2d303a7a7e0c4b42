/*
 * Base for effects with a begin and an end moment, each given as seconds or as frame counts at 30
 * or 60 fps. In edit mode Update keeps the three forms of each moment in step. In play mode Start
 * turns them into absolute times, and Update calls the overridable FireBegin and FireEnd once each
 * when those times pass. A fire time of 0 means already fired, which IsBeginFired and IsEndFired
 * report.
 */
using UnityEngine;

namespace GarriNex.Effect
{
    [ExecuteInEditMode]
    public class Effect_DoubleEventBase : MonoBehaviour
    {
        public float begin_time;
        public float begin_frame_30;
        public float begin_frame_60;

        public float end_time;
        public float end_frame_30;
        public float end_frame_60;

        private float begin_fire_time;
        private float end_fire_time;

        /// <summary>
        /// Values seen on the last edit-mode Update; a mismatch shows which field was edited.
        /// </summary>
        private float last_begin_time;
        private float last_begin_frame_30;
        private float last_begin_frame_60;

        private float last_end_time;
        private float last_end_frame_30;
        private float last_end_frame_60;
        // Use this for initialization
        public virtual void Start()
        {   
            begin_fire_time = Time.time + begin_time;
            end_fire_time = Time.time + end_time;
            // Nudged off zero so that a start at time 0 with no delay is not read as already
            // fired.
            if (begin_fire_time == 0f)
                begin_fire_time = 0.00001f;
        }
        // Update is called once per frame
        public virtual void Update()
        {
            if (!Application.isPlaying)
            {
                // Checked in this order, seconds win when several fields change at once, because
                // each branch refreshes all three last values. Setting begin_time to 0.5 gives 15
                // and 30 frames; typing 45 in begin_frame_30 gives 1.5 s and 90 at 60 fps.
                if (last_begin_time != begin_time)
                {
                    begin_frame_30 = begin_time * 30.0f;
                    begin_frame_60 = begin_time * 60.0f;

                    last_begin_time = begin_time;
                    last_begin_frame_30 = begin_frame_30;
                    last_begin_frame_60 = begin_frame_60;
                }

                if (last_begin_frame_30 != begin_frame_30)
                {
                    begin_time = (begin_frame_30 / 30.0f);
                    begin_frame_60 = begin_time * 60.0f;

                    last_begin_time = begin_time;
                    last_begin_frame_30 = begin_frame_30;
                    last_begin_frame_60 = begin_frame_60;
                }

                if (last_begin_frame_60 != begin_frame_60)
                {
                    begin_time = (begin_frame_60 / 60.0f);
                    begin_frame_30 = begin_time * 30.0f;

                    last_begin_time = begin_time;
                    last_begin_frame_30 = begin_frame_30;
                    last_begin_frame_60 = begin_frame_60;
                }

                if (last_end_time != end_time)
                {
                    end_frame_30 = end_time * 30.0f;
                    end_frame_60 = end_time * 60.0f;

                    last_end_time = end_time;
                    last_end_frame_30 = end_frame_30;
                    last_end_frame_60 = end_frame_60;
                }

                if (last_end_frame_30 != end_frame_30)
                {
                    end_time = (end_frame_30 / 30.0f);
                    end_frame_60 = end_time * 60.0f;

                    last_end_time = end_time;
                    last_end_frame_30 = end_frame_30;
                    last_end_frame_60 = end_frame_60;
                }

                if (last_end_frame_60 != end_frame_60)
                {
                    end_time = (end_frame_60 / 60.0f);
                    end_frame_30 = end_time * 30.0f;

                    last_end_time = end_time;
                    last_end_frame_30 = end_frame_30;
                    last_end_frame_60 = end_frame_60;
                }
            }
            else
            {
                // Zeroing before the hook keeps each event to one call. FireEnd can come before
                // FireBegin when end_time is the smaller value.
                if (begin_fire_time != 0f && Time.time >= begin_fire_time)
                {
                    begin_fire_time = 0f;
                    FireBegin();
                }

                if (end_fire_time != 0f)
                {
                    if (Time.time >= end_fire_time)
                    {
                        end_fire_time = 0f;
                        FireEnd();
                    }
                }

            }
        }

        public virtual void FireBegin()
        {
        }

        public virtual void FireEnd()
        {
        }

        /// <summary>
        /// Also true before Start has run, since the field starts at 0.
        /// </summary>
        public bool IsEndFired()
        {
            return end_fire_time == 0f;
        }

        public bool IsBeginFired()
        {
            return begin_fire_time == 0f;
        }
        public Effect_BasicParam Find_BasicParam()
        {
            return Effect_BasicParam.Find_BasicParam(transform);
        }
    }
}
