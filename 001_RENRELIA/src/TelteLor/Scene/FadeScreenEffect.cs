/*
 * Fades a renderer's material color from start_color to target_color after start_delay_time, then
 * deactivates the object. In reverse mode it first notifies callback_object, waits
 * reverse_delay_time and fades back to start_color. StartEffect activates the object and begins
 * the sequence; Update does the stepping and keeps the renderer hidden while no fade runs.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    [ExecuteInEditMode]
    public class FadeScreenEffect : MonoBehaviour
    {
        public float reverse_delay_time;
        public float start_delay_time;
        public Color target_color = new Color(1, 1, 1, 1);
        public Color start_color = new Color(0, 0, 0, 0);
        public float fade_duration;

        public GameObject callback_object;
        string callback_method;

        bool bRun;
        float fade_speed;
        bool bReverse;

        Color cur_color = new Color(0, 0, 0, 0);
        Color cur_target_color = new Color(0, 0, 0, 0);

        float next_time;

        void Awake()
        {
            bRun = false;
        }


        // Use this for initialization
        void Start()
        {
            if (fade_duration > 0)
            {
                // fade_duration 0.5 gives 2 per second, passed to Util.MoveTowards scaled by the
                // frame time; a zero or negative duration uses 10.
                fade_speed = 1f / fade_duration;
            }
            else
            {
                fade_speed = 10;
            }

            renderer.material.color = start_color;
        }

        // Update is called once per frame
        void Update()
        {
            if (bRun)
            {
                if (Time.time < next_time)
                {
                    return;
                }
                if (cur_target_color != cur_color)
                {
                    renderer.enabled = true;
                    cur_color = Util.MoveTowards(cur_color, cur_target_color, fade_speed * Time.deltaTime);
                    renderer.material.color = cur_color;
                    if (cur_target_color == cur_color)
                    {
                        // At full target color the callback receives OnFadeScreenEffect and the
                        // target switches back to start_color after the delay. Clearing bReverse
                        // makes the second arrival deactivate the object.
                        if (bReverse)
                        {
                            next_time = Time.time + reverse_delay_time;
                            callback_object.SendMessage("OnFadeScreenEffect");
                            cur_target_color = start_color;
                            bReverse = false;
                        }
                        else
                        {
                            bRun = false;
                            gameObject.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                renderer.enabled = false;
            }
        }

        public void StartEffect(bool b)
        {
            gameObject.SetActive(true);

            renderer.material.color = start_color;
            // The renderer stays hidden through the start delay and is shown only when the first
            // color step is applied.
            renderer.enabled = false;

            cur_color = start_color;
            cur_target_color = target_color;
            next_time = Time.time + start_delay_time;
            bRun = true;
            bReverse = b;
        }


    }
}
