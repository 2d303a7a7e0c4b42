using UnityEngine;
using System.Collections.Generic;

using TelteLor.UI;

using Guardian = A.Guardian;

namespace GarriNex.MainUI
{
    /// <summary>
    /// What a guardian sent to a place of the mission must be (kind to value): its class, at
    /// least a grade, at least a level. The pick list marks the guardians that don't match.
    /// </summary>
    public class UI_Expedition_GuardianCondition : MonoBehaviour
    {
        public enum Kind
        {
            guardian_class = 1,
            min_grade = 2,
            min_level = 3,
        }

        public TextLabel txt_condition;

        Dictionary<int, int> conditions = new Dictionary<int, int>();

        public Dictionary<int, int> Conditions
        {
            get { return conditions; }
        }

        public void Setup(GarriNex.SandBox.RefGuardianExpeditionMission.RefGuardianExpeditionMission_Record mission)
        {
            // A new dictionary each time: the pick list keeps the one it built from.
            conditions = new Dictionary<int, int>();
            if (mission != null && mission.condition_kind != 0)
            {
                conditions.Add(mission.condition_kind, mission.condition_value);
            }

            gameObject.SetActive(conditions.Count > 0);
            if (conditions.Count > 0)
            {
                txt_condition.SetText(MultiLangTable.GetString("EXPEDITION_CONDITION_" + mission.condition_kind, mission.condition_value));
            }
        }

        public bool IsConditionMatchedCase(Guardian g)
        {
            foreach (KeyValuePair<int, int> kv in conditions)
            {
                switch ((Kind)kv.Key)
                {
                    case Kind.guardian_class:
                        if (g.GetClass() != kv.Value)
                            return false;
                        break;
                    case Kind.min_grade:
                        if (g.GetRecordGrade() < kv.Value)
                            return false;
                        break;
                    case Kind.min_level:
                        if (g.GetCurrentLevel() < kv.Value)
                            return false;
                        break;
                }
            }
            return true;
        }
    }
}
