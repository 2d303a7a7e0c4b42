/*
 * Indexes purchasable shop products the same way as RefShopPremium. MakeNewRecord splits a
 * "group:productRef" key and files each record in a group multimap and in a product ref
 * dictionary; StartParse clears both. GetRefDataList, GetRefData and GetCashPackageGroup go
 * through the multimap. GetProductGroupID and GetDiscountRate use the dictionary and return 0 when
 * the id is absent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox {
    public class RefShopPurchase : RefDataTable {
        private TelteLor.MultiMap<int, RefShopPurchase_Record> _table_data = new TelteLor.MultiMap<int, RefShopPurchase_Record>();
        private Dictionary<int, RefShopPurchase_Record> _table_data_by_product_ref_id = new Dictionary<int, RefShopPurchase_Record>();
        
        public class RefShopPurchase_Record : RefDataRecord {
            // Variable Field
            public int product_group_id;
            public int product_ref_id;
            public int product_type;
            public int count_for_review;
            public string desc_for_review;
            public int category;
            public int display_order;
            public string resource;
            public byte event_data;
            public int count;
            public int premium_point;
            public double discount_rate;

            public RefShopPurchase_Record() {
            }
        }
        
        // Initializer
        public RefShopPurchase() {
        }
        //Public Method
        public override void StartParse() {
            _table_data.Clear ();
            _table_data_by_product_ref_id.Clear();
        }
        public override RefDataRecord MakeNewRecord(string key) {
            RefShopPurchase_Record record = new RefShopPurchase_Record();
            // The key "7:3001" files the record under group 7 and product ref 3001. Parse and
            // index errors act as they do in RefShopPremium.
            string[] keys = key.Split(':');
            _table_data.Add(int.Parse(keys[0]), record);
            // A repeated product ref id throws here after the record has already been added to the
            // group multimap.
            _table_data_by_product_ref_id.Add(int.Parse(keys[1]), record);
            return record;
        }

        public List<RefShopPurchase_Record> GetRefDataList(int _product_group_id) {
            return _table_data[_product_group_id];
        }

        public RefShopPurchase_Record GetRefData(int _product_group_id, int _product_ref_id) {
            // Searches only the list of the given group, so a product ref id filed under another
            // group is not found. In that case it logs an error and returns null.
            List<RefShopPurchase_Record> records = GetRefDataList(_product_group_id);
            foreach (RefShopPurchase_Record record in records) {
                if (record.product_ref_id == _product_ref_id) {
                    return record;
                }
            }
            Debug.LogError("can't find ref data: " + _product_ref_id);
            return null;
        }

        public List<RefShopPurchase_Record> GetCashPackageGroup(int product_group_id)
        {
            // Performs the same group lookup as GetRefDataList, through the table property. A null
            // list is logged and then still returned to the caller.
            List<RefShopPurchase_Record>  list = table[product_group_id];
            if (list == null) {
                Debug.LogError("there is no product group : " + product_group_id);
            }
            return list;
        }

        public int GetProductGroupID(int product_ref_id)
        {
            RefShopPurchase_Record _value = null;
            // Returns 0 for an unknown product ref id, so the caller cannot tell that case apart
            // from a record whose group id is 0.
            if (_table_data_by_product_ref_id.TryGetValue(product_ref_id, out _value))
                return _value.product_group_id;

            return 0;
        }

        public float GetDiscountRate(int product_ref_id) {
            RefShopPurchase_Record _value = null;
            // Returns 0f when the id is absent, which is the same value as no discount.
            if (_table_data_by_product_ref_id.TryGetValue(product_ref_id, out _value))
                return (float)_value.discount_rate;

            return 0f;
        }
        // Property
        public TelteLor.MultiMap<int, RefShopPurchase_Record> table {
            get {
                return _table_data;
            }
        }
        // Public Static Method
        public static RefShopPurchase GetInstance() {
            return (RefShopPurchase)RefData.GetInstance().GetRefTableData("ref_shop_purchase");
        }
    }
}
