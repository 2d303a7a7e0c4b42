/*
 * Holds the ref_skill_active_sub rows keyed by row id and groups them by skill on demand.
 * GetInstance caches the table from RefData. StartParse clears both the rows and the grouping, and
 * GetSubRecords builds the grouping once from all rows on first use.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox {
    /// <summary>
    /// The attributes of the active skills (ref_skill_active_sub): each row one attribute of a
    /// skill (SkillAttributeValue) with its parameters, the status effect it puts on and the
    /// condition it carries (ConditionType).
    /// </summary>
    public class RefSkillActiveSub : RefDataTable {
        public class RefSkillActiveSub_Record : RefDataRecord {
            public int ref_id;
            public int skill_ref_id;
            public int attr_type;
            public float attr_param1;
            public float attr_param2;
            public float attr_param3;
            public int effect_type;
            public int effect_turn;
            public int condition_type;
        }

        /// <summary>
        /// A null result is not cached, so calling GetInstance before loading retries on the next
        /// call.
        /// </summary>
        public static RefSkillActiveSub instance = null;
        public Dictionary<int, RefSkillActiveSub_Record> _table_data = new Dictionary<int, RefSkillActiveSub_Record>();
        /// <summary>
        /// One empty array shared by every skill that has no rows.
        /// </summary>
        static readonly RefSkillActiveSub_Record[] none = new RefSkillActiveSub_Record[0];
        /// <summary>
        /// Built lazily by GetSubRecords; null until its first call and again after StartParse.
        /// </summary>
        Dictionary<int, RefSkillActiveSub_Record[]> by_skill;

        public static RefSkillActiveSub GetInstance() {
            if (instance == null) {
                instance = (RefSkillActiveSub)RefData.GetInstance().GetRefTableData("ref_skill_active_sub");
            }
            return instance;
        }
        public override void StartParse() {
            _table_data.Clear();
            by_skill = null;
        }
        public override RefDataRecord MakeNewRecord(string key) {
            RefSkillActiveSub_Record record = new RefSkillActiveSub_Record();
            _table_data.Add(int.Parse(key), record);
            return record;
        }

        /// <summary>
        /// A skill's attributes in the order of their ids.
        /// </summary>
        public RefSkillActiveSub_Record[] GetSubRecords(int skill_ref_id) {
            if (by_skill == null) {
                Dictionary<int, List<RefSkillActiveSub_Record>> lists = new Dictionary<int, List<RefSkillActiveSub_Record>>();
                List<int> keys = new List<int>(_table_data.Keys);
                // Sorting matters because Dictionary enumeration order is not guaranteed. For
                // example, rows 5 and 2 of skill 10 and row 9 of skill 11 give skill 10 the array
                // [2, 5] and skill 11 the array [9].
                keys.Sort();
                foreach (int key in keys) {
                    RefSkillActiveSub_Record r = _table_data[key];
                    List<RefSkillActiveSub_Record> list;
                    if (!lists.TryGetValue(r.skill_ref_id, out list)) {
                        list = new List<RefSkillActiveSub_Record>();
                        lists.Add(r.skill_ref_id, list);
                    }
                    list.Add(r);
                }
                by_skill = new Dictionary<int, RefSkillActiveSub_Record[]>();
                foreach (KeyValuePair<int, List<RefSkillActiveSub_Record>> kv in lists) {
                    by_skill.Add(kv.Key, kv.Value.ToArray());
                }
            }
            RefSkillActiveSub_Record[] records;
            if (!by_skill.TryGetValue(skill_ref_id, out records)) {
                return none;
            }
            // The cached array itself is returned, so every caller shares it.
            return records;
        }
    }
}
