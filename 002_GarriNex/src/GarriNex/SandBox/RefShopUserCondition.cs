/*
 * Keeps per-product user condition rows under the raw string key given to MakeNewRecord.
 * GetRefData rebuilds a "productRef:conditionIndex" key to find one row. GetConditionList scans
 * the whole table for every row of one product.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox {
    public class RefShopUserCondition : RefDataTable {
        public Dictionary<string, RefShopUserCondition_Record> _table_data = new Dictionary<string, RefShopUserCondition_Record>();
        public class RefShopUserCondition_Record : RefDataRecord {
            // Variable Field
            public int product_ref_id;
            public int condition_index;
            public int condition_type;
            public string condition_data;
            public RefShopUserCondition_Record() {
            }
        }
        
        // Initializer
        public RefShopUserCondition() {
        }
        //Public Method
        public override void StartParse() {
            _table_data.Clear ();
        }

        public override RefDataRecord MakeNewRecord(string key) {
            RefShopUserCondition_Record record = new RefShopUserCondition_Record();
            // A repeated key makes Dictionary.Add throw ArgumentException.
            _table_data.Add(key, record);
            return record;
        }
        public RefShopUserCondition_Record GetRefData(int _product_ref_id, int _condition_index) {
            RefShopUserCondition_Record rd = null;
            // Product 4005 and condition 2 give "4005:2"; this matches only a record stored under
            // exactly that text.
            string key = _product_ref_id.ToString() + ":" + _condition_index.ToString();
            if (!_table_data.TryGetValue(key, out rd)) {
                Debug.LogError("can't find ref data: " + key);
                return null;
            }
            return rd;
        }

        public List<RefShopUserCondition_Record> GetConditionList(int _product_ref_id)
        {
            List<RefShopUserCondition_Record> list = new List<RefShopUserCondition_Record>();
            // The scan is linear over all conditions. It returns an empty list when nothing
            // matches, in dictionary enumeration order.
            foreach(var kv in _table_data)
            {
                if(kv.Value.product_ref_id == _product_ref_id)
                    list.Add(kv.Value);
            }
            return list;
        }

        // Property
        public Dictionary<string, RefShopUserCondition_Record> table {
            get {
                return _table_data;
            }
        }
        // Public Static Method
        public static RefShopUserCondition GetInstance() {
            return (RefShopUserCondition)RefData.GetInstance().GetRefTableData("ref_shop_user_condition");
        }
    }
}
