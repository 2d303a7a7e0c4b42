/*
 * Keeps shop period rows in one dictionary under the raw string key given to MakeNewRecord, after
 * StartParse has emptied it. Rows are found either by a key rebuilt from a product group id and a
 * period index, or by scanning every row for one product group. Each row holds hour, weekday,
 * day-of-month and month ranges plus start and end time strings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox {
    public class RefShopPeriod : RefDataTable {
        public Dictionary<string, RefShopPeriod_Record> _table_data = new Dictionary<string, RefShopPeriod_Record>();
        
        // Initializer
        public RefShopPeriod() {
        }
        //Public Method
        public override void StartParse() {
            _table_data.Clear();
        }
        public override RefDataRecord MakeNewRecord(string key) {
            RefShopPeriod_Record record = new RefShopPeriod_Record();
            // Dictionary.Add throws ArgumentException on a repeated key, so each key may appear
            // only once per parse.
            _table_data.Add(key, record);
            return record;
        }
        public RefShopPeriod_Record GetRefData(int _product_group_id, int _period_index) {
            RefShopPeriod_Record rd = null;
            // Group 3 and period 1 give "3:1"; the lookup succeeds only if the loader stored the
            // record under exactly that text.
            string key = _product_group_id.ToString() + ":" + _period_index.ToString();
            if (!_table_data.TryGetValue(key, out rd)) {
                Debug.LogError("can't find ref data: " + key);
                return null;
            }
            return rd;
        }

        public List<RefShopPeriod_Record> GetConditionList(int _product_group_id)
        {
            List<RefShopPeriod_Record> list = new List<RefShopPeriod_Record>();
            // Checks every row, so cost grows with the table. The result is an empty list, not
            // null, when no row matches, and its order follows dictionary enumeration.
            foreach(var kv in _table_data)
            {
                if(kv.Value.product_group_id == _product_group_id)
                    list.Add(kv.Value);
            }
            return list;
        }

        // Property
        public Dictionary<string, RefShopPeriod_Record> table {
            get {
                return _table_data;
            }
        }
        // Public Static Method
        public static RefShopPeriod GetInstance() {
            // The cast throws InvalidCastException if the table registered under this name is of
            // another type.
            return (RefShopPeriod)RefData.GetInstance().GetRefTableData("ref_shop_period");
        }
        //Record Definition
        public class RefShopPeriod_Record : RefDataRecord {
            // Variable Field
            public int product_group_id;
            public int period_index;
            public int every_day_begin_hour;
            public int every_day_end_hour;
            public int every_week_begin_day_of_week;
            public int every_week_end_day_of_week;
            public int every_month_begin_day_of_month;
            public int every_month_end_day_of_month;
            public int every_year_begin_month;
            public int every_year_end_month;
            public string start_time;
            public string end_time;
            
            public RefShopPeriod_Record() {
            }
        }
    }
}
