/*
 * Destroys its GameObject once Time.time reaches the time set by Setup. The static Setup adds the
 * component and schedules it in one call.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    public class DestroyDelayTime : MonoBehaviour
    {
        float destroy_time;

        void Start()
        {

        }

        void Update()
        {
            // Until Setup is called, destroy_time is 0, so the object is destroyed on its first
            // Update.
            if (Time.time >= destroy_time)
            {
                Destroy(gameObject);
            }
        }

        public void Setup(float delay_time)
        {
            destroy_time = Time.time + delay_time;
        }

        public static void Setup(GameObject new_o, float delay_time)
        {
            DestroyDelayTime temp = new_o.AddComponent<DestroyDelayTime>();
            temp.Setup(delay_time);
        }
    }
}
