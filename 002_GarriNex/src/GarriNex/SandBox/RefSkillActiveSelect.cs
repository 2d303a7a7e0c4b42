/*
 * Keeps selectable active skills in a dictionary keyed by the integer parsed from each record key.
 * GetList returns the rows of one class, sorted by learnable_level and then by original_ref_id.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox {
    public class RefSkillActiveSelect : RefDataTable {
        public class RefSkillActiveSelect_Record : RefDataRecord {
            // Variable Field
            public int original_ref_id;
            public byte assoc_class;
            public short learnable_level;
            public int repeatable_count;
            public double repeatable_rate;
            public int weighted_value;
            public int slot_id;
            public int learnable_season_id;
            public int learnable_floor;
            public RefSkillActiveSelect_Record() {
            }
        }
        
        /// <summary>
        /// Ties on level are broken by original_ref_id. For example, (level 5, id 30) comes before
        /// (5, 42), which comes before (10, 7).
        /// </summary>
        public class Sort_By_Visual : IComparer<RefSkillActiveSelect_Record> {
            public int Compare(RefSkillActiveSelect_Record a, RefSkillActiveSelect_Record b) {
                if (a.learnable_level < b.learnable_level) return -1;
                else if (a.learnable_level > b.learnable_level) return 1;
                else {
                    if (a.original_ref_id < b.original_ref_id) return -1;
                    else if (a.original_ref_id > b.original_ref_id) return 1;
                    else return 0;
                }
            }
        }
        
        public Dictionary<int, RefSkillActiveSelect_Record> _table_data = new Dictionary<int, RefSkillActiveSelect_Record>();
        
        // Initializer
        public RefSkillActiveSelect() {
        }
        //Public Method
        public override void StartParse() {
            _table_data.Clear ();
        }
        public override RefDataRecord MakeNewRecord(string key) {
            RefSkillActiveSelect_Record record = new RefSkillActiveSelect_Record();
            // A key that is not a number, or a repeated id, throws.
            _table_data.Add(int.Parse(key), record);
            return record;
        }

        public RefSkillActiveSelect_Record[] GetList(byte char_class)
        {
            // Gives an empty array when no row belongs to the class.
            List<RefSkillActiveSelect_Record> list = new List<RefSkillActiveSelect_Record>();
            foreach (RefSkillActiveSelect_Record data in _table_data.Values) {
                if (data.assoc_class == char_class) {
                    list.Add(data);
                }
            }

            list.Sort(new Sort_By_Visual());
            return list.ToArray();
        }

        // Public Static Method
        public static RefSkillActiveSelect GetInstance() {
            // Unlike RefSkillActive, this does not cache the result, so each call looks the table
            // up again.
            return (RefSkillActiveSelect)RefData.GetInstance().GetRefTableData("ref_skill_active_select");
        }
    }
}
