/*
 * At its scheduled time, calls FakeHit on a monster or guardian, or OnHit on a PC, on the
 * Effect_BasicParam callback object. It checks for FieldMonster, FieldPC and FieldGuardian in that
 * order and uses only the first one found.
 */
using UnityEngine;

namespace GarriNex.Effect
{
    public class Effect_FakeHitEvent : Effect_EventBase
    {
        private Effect_BasicParam basic_param;
        private void Awake()
        {
            basic_param = Find_BasicParam();
        }

        public override void FireNow()
        {
            if (basic_param.event_callback != null)
            {
                Field.FieldMonster fm = basic_param.event_callback.GetComponent<Field.FieldMonster>();
                Field.FieldPC fpc = basic_param.event_callback.GetComponent<Field.FieldPC>();
                Field.FieldGuardian fg = basic_param.event_callback.GetComponent<Field.FieldGuardian>();

                if (fm != null)
                {
                    fm.FakeHit();
                }
                else if (fpc != null)
                {
                    fpc.OnHit();
                }
                else if (fg != null)
                {
                    fg.FakeHit();
                }
            }
        }

    }
}
