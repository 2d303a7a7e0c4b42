/*
 * Stores weighted sub-entries for each target skill. PostLinkDatas regroups them per ref_id into a
 * SortedList whose keys are running weight totals and whose values are seq numbers. It reads
 * record fields, so it needs filled records. Get returns a skill's list, or null.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox {
    public class RefSkillActiveExclusiveSub : RefDataTable {
        public class RefSkillActiveExclusiveSub_Record : RefDataRecord {
            public int ref_id;
            public int seq;
            public int weight;
        }

        private Dictionary<string, RefSkillActiveExclusiveSub_Record> table_data = new Dictionary<string, RefSkillActiveExclusiveSub_Record>();
        
        // 그룹화된 자료
        private Dictionary<int, SortedList<int, int>> table_data_by_group = new Dictionary<int, SortedList<int, int>>();

        // Initializer
        public RefSkillActiveExclusiveSub() {
        }
        //Public Static Method
        public static RefSkillActiveExclusiveSub GetInstance() {
            return (RefSkillActiveExclusiveSub)RefData.GetInstance().GetRefTableData("ref_skill_active_exclusive_sub");
        }
        //Public Method
        public override void StartParse() {
            table_data.Clear();
            table_data_by_group.Clear();
        }
        public override RefDataRecord MakeNewRecord(string key) {
            RefSkillActiveExclusiveSub_Record record = new RefSkillActiveExclusiveSub_Record();
            // The raw key is used only to store the record here; grouping uses the ref_id field.
            table_data.Add(key, record);
            return record;
        }

        public override void PostLinkDatas()
        {
            // 대상기술(ref_id) 별로 자료 구분해놓는다.
            table_data_by_group.Clear();
            // Weights are added up in dictionary enumeration order, not in seq order.
            foreach(RefSkillActiveExclusiveSub_Record record in table_data.Values) {
                SortedList<int, int> table = null;
                if (! table_data_by_group.TryGetValue(record.ref_id, out table))
                {
                    table = new SortedList<int, int>();
                    table_data_by_group.Add(record.ref_id, table);
                }
                int total_weight = 0;
                // The last key is the largest, and it is the running total so far. Weights 3, 5
                // and 2 give the keys 3, 8 and 10, which split a total of 10 into ranges that end
                // at 3, 8 and 10.
                if(table.Count > 0) total_weight = table.Keys[table.Count - 1];
                // A zero weight repeats the previous key, and SortedList.Add then throws
                // ArgumentException.
                table.Add(record.weight + total_weight, record.seq);
            }
        }

        public SortedList<int, int> Get(int ref_id)
        {
            SortedList<int, int> table = null;
            // Returns null when ref_id has no entries. The returned list is the stored one, so
            // changing it changes the table.
            table_data_by_group.TryGetValue(ref_id, out table);
            return table;
        }
    }
}
