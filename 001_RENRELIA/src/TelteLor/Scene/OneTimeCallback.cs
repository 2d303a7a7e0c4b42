/*
 * After StartAction, waits start_delay_time seconds and then sends OnOneTimeCallback once to
 * callback_object, in edit mode as well as in play.
 */
using UnityEngine;
namespace TelteLor.Scene
{
	// 어느 상황에서 한번만 Child 호출해 주고 싶을 때
	[ExecuteInEditMode]
    public class OneTimeCallback : MonoBehaviour
    {
        // params
        public float      start_delay_time   = 0;
        public GameObject callback_object;

        string  callback_method;
        float   next_time;
        bool    bRun = false;

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if(bRun == true)
            {
                if (Time.time < next_time)
                {
                    return;
                }

                // SendMessage with default options reports an error if no component on
                // callback_object has that method.
                callback_object.SendMessage("OnOneTimeCallback");
                gameObject.SetActive(true);

                bRun = false;
            }
        }

        public void StartAction()
        {
            gameObject.SetActive(true);

            next_time = Time.time + start_delay_time;
            // Calling StartAction again before the message goes out restarts the delay.
            bRun = true;
        }
    }
}
