/*
 * Reference table of shop bundles keyed by an integer bundle id parsed from each row key. It is
 * fetched from the RefData registry by name. Unlike most tables here, a failed Get logs an error.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor;


namespace GarriNex.SandBox
{
	public class RefShopBundle : RefDataTable
	{
		public Dictionary<int, RefShopBundle_Record> _table_data = new Dictionary<int, RefShopBundle_Record>();

		public RefShopBundle()
		{
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefShopBundle_Record record = new RefShopBundle_Record();
			// int.Parse throws on a non-numeric key; Add throws on a duplicate.
			_table_data.Add(int.Parse(key), record);
			return record;
		}


		public static RefShopBundle GetInstance()
		{
			return (RefShopBundle)RefData.GetInstance().GetRefTableData("ref_shop_bundle");
		}

		/// <summary>
		/// Logs an error and returns null when the bundle id is not in the table.
		/// </summary>
		public RefShopBundle_Record Get( int bundle_ref_id)
		{
			RefShopBundle_Record record = null;
			if (!_table_data.TryGetValue(bundle_ref_id, out record))
			{
				Debug.LogError("rsbr is null - bundle_ref_id : " + bundle_ref_id);
				return null;
			}
			return record;
		}

		public class RefShopBundle_Record : RefDataRecord
		{
			public int bundle_ref_id;	// 묶음 Ref ID
			public int bundle_type;		// 상품 타입
		}
	}
}
