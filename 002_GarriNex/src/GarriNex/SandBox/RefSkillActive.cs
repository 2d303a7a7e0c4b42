/*
 * Loads active skill rows into a dictionary keyed by the integer parsed from each record key, and
 * answers per-class queries over them. GetList, GetRowList and GetListWithoutDefaultSkill filter
 * by assoc_class, and also by row or by default skill. They then sort with Sort_By_Visual and
 * return arrays. GetRowCount reports the highest slot_id_y for a class, and GetInstance caches the
 * looked-up table in a static field.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox {
    public class RefSkillActive : RefDataTable {
        public class RefSkillActive_Record : RefDataRecord {
            // Variable Field
            public int ref_id;
            public byte assoc_class;
            public int slot_id_y;
            public int slot_id_x;
            public int learnable_picked_point;
            public byte skill_type1;
            public short skill_type2;
            public short attack_lead_turn;
            public short cooltime_turn;
            public short max_level;
            public int time_to_learn;
            public string icon;
            public string res_obj;
            
            public RefSkillActive_Record() {
            }
        }
        
        /// <summary>
        /// Orders records by slot_id_x only. Records in the same column compare as 0, and List.Sort
        /// is not stable, so their relative order is not fixed.
        /// </summary>
        public class Sort_By_Visual : IComparer<RefSkillActive_Record> {
            public int Compare(RefSkillActive_Record a, RefSkillActive_Record b) {
                if (a.slot_id_x < b.slot_id_x) return -1;
                else if (a.slot_id_x > b.slot_id_x) return 1;
                else return 0;
            }
        }
        
        /// <summary>
        /// Set by GetInstance and shared by every caller.
        /// </summary>
        public static RefSkillActive instance = null;
        public Dictionary<int, RefSkillActive_Record> _table_data = new Dictionary<int, RefSkillActive_Record>();
        /// <summary>
        /// Holds, for each abnormal status type above zero, the skill ids added for it by
        /// CheckAndSaveAbnormalStatusLink.
        /// </summary>
        private Dictionary<int, List<int>> _original_ref_skill_id_by_abnormal_type = new Dictionary<int, List<int>>();
        
        // Initializer
        public RefSkillActive() {
        }
        //Public Method
        public override void StartParse() {
            _table_data.Clear();
        }
        public override RefDataRecord MakeNewRecord(string key) {
            // The dictionary key comes from the record key, not from the ref_id field. Parse
            // errors and repeated ids throw.
            int original_ref_id = int.Parse(key);
            RefSkillActive_Record record = new RefSkillActive_Record();
            _table_data.Add(original_ref_id, record);
            return record;
        }

        void CheckAndSaveAbnormalStatusLink(int abnormal_status_type, int original_ref_id) {
            if(abnormal_status_type <= 0) {
                return;
            }
            
            List<int> skill_ref_id_list = null;
            // The list for a type is created the first time that type is seen. Linking type 7 to
            // skill 101 and then to skill 102 gives [101, 102], and a repeated pair is added
            // again.
            if (!_original_ref_skill_id_by_abnormal_type.TryGetValue(abnormal_status_type, out skill_ref_id_list))
            {
                skill_ref_id_list = new List<int>();
                _original_ref_skill_id_by_abnormal_type.Add(abnormal_status_type, skill_ref_id_list);
            }
            skill_ref_id_list.Add(original_ref_id);
        }
        //Public Static Method
        public static RefSkillActive GetInstance() {
            // Only a non-null result is kept, so if the table is missing the lookup runs again on
            // the next call.
            if (instance == null) {
                instance = (RefSkillActive)RefData.GetInstance().GetRefTableData("ref_skill_active");
            }
            return instance;
        }

        public RefSkillActive_Record FindSkill(int skill_ref_id) {
            RefSkillActive_Record rd = null;
            // An unknown id returns null without logging.
            if (! _table_data.TryGetValue(skill_ref_id, out rd)) {
                return null;
            }
            return rd;
        }

        public RefSkillActive_Record[] GetList(byte char_class) {
            List<RefSkillActive_Record> list = new List<RefSkillActive_Record>();
            foreach (RefSkillActive_Record data in _table_data.Values) {
                if (data.assoc_class == char_class) {
                    list.Add(data);
                }
            }

            list.Sort(new Sort_By_Visual());
            return list.ToArray();
        }

        public RefSkillActive_Record[] GetRowList(byte char_class, byte row) {
            List<RefSkillActive_Record> list = new List<RefSkillActive_Record>();
            foreach(RefSkillActive_Record data in _table_data.Values) {
                // Keeps only the skills of this class whose slot_id_y equals the given row. Those
                // skills are then ordered by column.
                if(data.assoc_class == char_class && data.slot_id_y == row) {
                    list.Add(data);
                }
            }
            list.Sort(new Sort_By_Visual());
            return list.ToArray(); 
        }

        public int GetRowCount(byte char_class) {
            int max = 0;
            foreach(RefSkillActive_Record data in _table_data.Values) {
                // Rows 1, 2 and 3 give 3. A class with no skills, or with no row above 0, gives 0.
                if(data.assoc_class == char_class && max < data.slot_id_y) {
                    max = data.slot_id_y;
                }
            }

            return max;
        }

        public RefSkillActive_Record[] GetListWithoutDefaultSkill(byte char_class) {
            List<RefSkillActive_Record> list = new List<RefSkillActive_Record>();
            // Each default id is compared with the record's ref_id field, not with its dictionary
            // key. The check is a linear search per skill.
            int[] default_skill_id_list = SkillConst.GetDefaultSkills();
            foreach (RefSkillActive_Record data in _table_data.Values) {
                if (data.assoc_class == char_class) {
                    bool is_default_skill = false;
                    foreach (int skill_id in default_skill_id_list) {
                        if (data.ref_id == skill_id) {
                            is_default_skill = true;
                            break;
                        }
                    }

                    if (!is_default_skill) {
                        list.Add(data);
                    }
                }
            }

            list.Sort(new Sort_By_Visual());
            return list.ToArray();
        }
    }
}
