/*
 * Plays the legacy Animation component once, delay_time seconds after the object starts or is
 * re-enabled.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    public class DelayStartAnimation : MonoBehaviour 
    {
        public float delay_time;
        float start_time;

        void Start()
        {
            start_time = Time.time + delay_time;
        }

        void OnEnable()
        {
            start_time = Time.time + delay_time;
        }

        void Update()
        {
            // Zero marks that the animation has already been started, so it plays at most once per
            // enable.
            if (start_time == 0)
            {
                return;
            }
            
            if (Time.time >= start_time)
            {
                if (animation != null)
                {
                    bool b = animation.Play();
                }
                start_time = 0;
            }
        }
    }
}
