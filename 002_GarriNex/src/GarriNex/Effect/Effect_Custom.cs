/*
 * At its scheduled time, sends itself as Event_Custom to the callback object from Find_BasicParam,
 * so the receiver can read event_name and f_params.
 */
using UnityEngine;

namespace GarriNex.Effect
{
    public class Effect_Custom : Effect_EventBase
    {
        public string event_name;
        public float[] f_params;
        public string param_comment;

        private Effect_BasicParam basic_param;
        private void Awake()
        {
            basic_param = base.Find_BasicParam();
        }

        public override void FireNow()
        {
            if (basic_param.event_callback != null)
            {
                basic_param.event_callback.SendMessage("Event_Custom", this);
            }
        }

    }
}
