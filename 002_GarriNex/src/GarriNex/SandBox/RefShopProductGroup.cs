/*
 * Maps shop product group ids, parsed as integers from each record key, to display rows of image,
 * script and icon names. StartParse empties the dictionary before records are added. Get returns
 * null for an unknown id.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox {
    public class RefShopProductGroup : RefDataTable {
        public Dictionary<int, RefShopProductGroup_Record> _table_data = new Dictionary<int, RefShopProductGroup_Record>();
    
        public class RefShopProductGroup_Record : RefDataRecord {
            // Variable Field
            public int product_group_id;
            public string title_image;
            public string title_script_main;
            public string title_script_sub;
            public string background_image;
            public string product_background_image;
            public string icon;
            public RefShopProductGroup_Record() {
            }
        }
        
        // Initializer
        public RefShopProductGroup() {
        }
        //Public Method
        public override void StartParse() {
            _table_data.Clear();
        }
        public override RefDataRecord MakeNewRecord(string key) {
            RefShopProductGroup_Record record = new RefShopProductGroup_Record();
            // int.Parse throws on a key that is not a number, and Add throws on a repeated group
            // id.
            _table_data.Add(int.Parse(key), record);
            return record;
        }

        // Public Static Method
        public static RefShopProductGroup GetInstance() {
            return (RefShopProductGroup)RefData.GetInstance().GetRefTableData("ref_shop_product_group");
        }

        public RefShopProductGroup_Record Get(int group_id)
        {
            // An absent id returns null without logging, unlike the GetRefData lookups in the
            // other shop tables.
            if(_table_data.ContainsKey(group_id))
                return _table_data[group_id];

            return null;
        }
    }
}
