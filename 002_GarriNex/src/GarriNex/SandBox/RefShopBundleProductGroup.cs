/*
 * Reference table of bundle product group rows, kept in three views. The main table is keyed by
 * row key string, filled while parsing. The other two are rebuilt in PostLinkDatas2: a multimap
 * from bundle_ref_id to that bundle's rows, and a dictionary from product_group_id to one row.
 * Get(bundle) reads the multimap, Get(bundle, seq) builds a composite key into the main table, and
 * GetByProductGroupId reads the last view.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor;


namespace GarriNex.SandBox
{
	public class RefShopBundleProductGroup : RefDataTable
	{
		public Dictionary<string, RefShopBundleProductGroup_Record> _table_data = new Dictionary<string, RefShopBundleProductGroup_Record>();
		/// <summary>
		/// Holds several records per bundle_ref_id, filled only in PostLinkDatas2.
		/// </summary>
		public TelteLor.MultiMap<int, RefShopBundleProductGroup_Record> _table_data_multimap = new MultiMap<int, RefShopBundleProductGroup_Record>() ;
		/// <summary>
		/// One record per product_group_id; Add in PostLinkDatas2 throws if two rows share an id.
		/// </summary>
		public Dictionary<int, RefShopBundleProductGroup_Record> _table_data_by_product_group = new Dictionary<int, RefShopBundleProductGroup_Record>();

		public RefShopBundleProductGroup()
		{
		}

		/// <summary>
		/// Clears all three views, so the two derived ones stay empty until PostLinkDatas2 runs.
		/// </summary>
		public override void StartParse()
		{
			_table_data.Clear();
			_table_data_multimap.Clear();
			_table_data_by_product_group.Clear();
		}
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefShopBundleProductGroup_Record record = new RefShopBundleProductGroup_Record();
			_table_data.Add(key, record);
			return record;
		}

		public override void PostLinkDatas2()
		{
			// Cleared again so repeated linking does not add records twice.
			_table_data_multimap.Clear();
			_table_data_by_product_group.Clear();

			foreach (RefShopBundleProductGroup_Record record in _table_data.Values)
			{
				_table_data_multimap.Add(record.bundle_ref_id, record);
				_table_data_by_product_group.Add(record.product_group_id, record);
			}
		}

		public static RefShopBundleProductGroup GetInstance()
		{
			return (RefShopBundleProductGroup)RefData.GetInstance().GetRefTableData("ref_shop_bundle_product_group");
		}

		/// <summary>
		/// Logs an error and returns null when the multimap holds nothing for this bundle.
		/// </summary>
		public List<RefShopBundleProductGroup_Record> Get(int bundle_ref_id)
		{
			List<RefShopBundleProductGroup_Record> list_bundle = null;
			if (!_table_data_multimap.TryGetValue(bundle_ref_id, ref list_bundle))
			{
				Debug.LogError("list_bundle is null - bundle_ref_id : " + bundle_ref_id );
				return null;
			}

			return list_bundle;
		}


		public RefShopBundleProductGroup_Record Get(int bundle_ref_id, int seq)
		{
			RefShopBundleProductGroup_Record record = null;
			// Finds a row only if its row key has the form "bundle:seq": bundle 100 and seq 2 look
			// up "100:2". A missing row gives null.
			_table_data.TryGetValue(bundle_ref_id + ":" + seq, out record);
			return record;
		}

		public RefShopBundleProductGroup_Record GetByProductGroupId(int product_group_id)
		{
			RefShopBundleProductGroup_Record record = null;
			// Returns null for an unknown product group id or before linking.
			_table_data_by_product_group.TryGetValue(product_group_id, out record);
			return record;
		}

		public class RefShopBundleProductGroup_Record : RefDataRecord
		{
			public int bundle_ref_id;				// 번들아이디
			public int seq;							// 각 번들아이디에 등록된 product 순서
			public int product_type;				// product_ref_id 의 타입
			public int product_group_id;			// 샾 상품 아이디 ( contents_play_log 에 update 인자 )
		}
	}
}
