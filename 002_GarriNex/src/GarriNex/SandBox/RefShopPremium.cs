/*
 * Indexes premium shop products twice. MakeNewRecord splits a "group:productRef" key and files the
 * same record in a multimap by group id and in a dictionary by product ref id. StartParse clears
 * both, so the two indexes are rebuilt together. Group lookups go through the multimap;
 * GetRefData, FindRefData and GetDiscountRate read the product ref dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox {
    public class RefShopPremium : RefDataTable {
        public class RefShopPremium_Record : RefDataRecord {
            // Variable Field
            public int product_group_id;
            public int product_ref_id;
            public int product_type;
            public int product_target_ref_id;
            public int category;
            public int display_order;
            public string resource;
            public byte event_data;
            public int count;
            public byte coin_type;
            public int price;
            public double discount_rate;
            public RefShopPremium_Record() {
            }
        }
        
        private TelteLor.MultiMap<int, RefShopPremium_Record> _table_data = new TelteLor.MultiMap<int, RefShopPremium_Record>();
        private Dictionary<int, RefShopPremium_Record> _table_data_by_product_ref_id = new Dictionary<int, RefShopPremium_Record>();

        // Initializer
        public RefShopPremium() {
        }
        //Public Method
        public override void StartParse() {
            _table_data.Clear ();
            _table_data_by_product_ref_id.Clear();
        }
        public override RefDataRecord MakeNewRecord(string key) {
            RefShopPremium_Record record = new RefShopPremium_Record();
            // The key "12:4005" gives group 12 and product ref 4005. A key without a colon makes
            // keys[1] throw IndexOutOfRangeException, and a part that is not a number makes
            // int.Parse throw FormatException.
            string[] keys = key.Split(':');
            _table_data.Add(int.Parse(keys[0]), record);
            // This runs after the multimap add, so a repeated product ref id throws here after the
            // record is already in the group index.
            _table_data_by_product_ref_id.Add(int.Parse(keys[1]), record);
            return record;
        }

        public List<RefShopPremium_Record> GetRefDataList(int _product_group_id) {
            return _table_data[_product_group_id];
        }

        public RefShopPremium_Record GetRefData(int _product_ref_id) {
            RefShopPremium_Record rd = null;
            // An unknown id logs an error and returns null.
            if (!_table_data_by_product_ref_id.TryGetValue(_product_ref_id, out rd)) {
                Debug.LogError("can't find ref data: " + _product_ref_id);
                return null;
            }
            return rd;
        }

        /// <summary>
        /// Returns the first record whose product_type and count both match, in dictionary
        /// enumeration order. The result is null when nothing matches, and unlike GetRefData this
        /// logs nothing.
        /// </summary>
        public RefShopPremium_Record FindRefData(int product_type, int count) {
            RefShopPremium_Record rd = null;
            foreach(var kv in _table_data_by_product_ref_id) {
                if (kv.Value.product_type == product_type) {
                    if (kv.Value.count == count) {
                        rd = kv.Value;
                        break;
                    }
                }
            }
            return rd;
        }

        // Property
        public TelteLor.MultiMap<int, RefShopPremium_Record> table {
            get {
                return _table_data;
            }
        }

        public Dictionary<int, RefShopPremium_Record> table_by_product_ref_id {
            get {
                return _table_data_by_product_ref_id;
            }
        }


        // Public Static Method
        public static RefShopPremium GetInstance() {
            return (RefShopPremium)RefData.GetInstance().GetRefTableData("ref_shop_premium");
        }

        /// <summary>
        /// Returns 0f for an unknown product ref id, which looks the same as a row with no
        /// discount. The stored double is narrowed to float.
        /// </summary>
        public float GetDiscountRate(int product_ref_id) {
            RefShopPremium_Record _value;
            if (_table_data_by_product_ref_id.TryGetValue(product_ref_id, out _value))
                return (float)_value.discount_rate;

            return 0f;
        }
    }
}
