/*
 * Maps an original product ref id, parsed from the record key, to a record that names an
 * alternative product ref id. GetAlternative returns that alternative, or 0 when the original has
 * no row.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox {
    public class RefShopPurchaseAlternative : RefDataTable {
        private Dictionary<int, RefShopPurchaseAlternative_Record> _table_data = new Dictionary<int, RefShopPurchaseAlternative_Record>();
        
        public class RefShopPurchaseAlternative_Record : RefDataRecord {
            // Variable Field
            public int product_ref_id_original;
            public int product_ref_id_alternative;
            public RefShopPurchaseAlternative_Record() {
            }
        }
        
        // Initializer
        public RefShopPurchaseAlternative() {
        }
        //Public Method
        public override void StartParse() {
            _table_data.Clear ();
        }
        public override RefDataRecord MakeNewRecord(string key) {
            RefShopPurchaseAlternative_Record record = new RefShopPurchaseAlternative_Record();
            // The lookup uses this parsed key, not the record's product_ref_id_original field. A
            // repeated id, or a key that is not a number, throws.
            _table_data.Add(int.Parse(key), record);
            return record;
        }

        public int GetAlternative(int _product_ref_id_original) {
            RefShopPurchaseAlternative_Record _value;
            // 0 means there is no alternative, so a real alternative id of 0 would look the same.
            if (_table_data.TryGetValue(_product_ref_id_original, out _value))
                return _value.product_ref_id_alternative;

            return 0;
        }

        // Property
        public Dictionary<int, RefShopPurchaseAlternative_Record> table {
            get {
                return _table_data;
            }
        }
        // Public Static Method
        public static RefShopPurchaseAlternative GetInstance() {
            return (RefShopPurchaseAlternative)RefData.GetInstance().GetRefTableData("ref_shop_purchase_alternative");
        }
    }
}
