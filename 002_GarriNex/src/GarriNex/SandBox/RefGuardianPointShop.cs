/*
 * Reference table of guardian point shop slots keyed by a numeric slot id parsed from each row
 * key. As with the other tables here, StartParse empties it and MakeNewRecord registers a blank
 * record per key. The constructor publishes the latest instance statically, and GetItemList
 * returns all records.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	public class RefGuardianPointShop : RefDataTable
	{
		public static RefGuardianPointShop instance;

		public Dictionary<short, RefGuardianPointShop_Record> _table_data = new Dictionary<short, RefGuardianPointShop_Record>();
		public RefGuardianPointShop()
		{
			instance = this;
		}


		public override void StartParse()
		{
			_table_data.Clear();
		}
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianPointShop_Record record = new RefGuardianPointShop_Record();
			// short.Parse throws on a non-numeric key or one outside the short range such as
			// "40000"; Add throws on a duplicate id.
			_table_data.Add(short.Parse(key), record);
			return record;
		}

		public static RefGuardianPointShop GetInstance()
		{
			return instance;
		}

		/// <summary>
		/// Returns null when no row has this slot id.
		/// </summary>
		public RefGuardianPointShop_Record Get(short _slot_id)
		{
			RefGuardianPointShop_Record record = null;
			_table_data.TryGetValue(_slot_id, out record);
			return record;
		}

		/// <summary>
		/// Returns a new array in dictionary enumeration order, which is not guaranteed to follow
		/// slot id.
		/// </summary>
		public RefGuardianPointShop_Record[] GetItemList()
		{
			var list = new List<RefGuardianPointShop_Record>();
			foreach (KeyValuePair<short, RefGuardianPointShop_Record> pair in _table_data)
			{
				list.Add(pair.Value);
			}

			return list.ToArray();
		}

		public class RefGuardianPointShop_Record : RefDataRecord
		{
			public sec_short slot_id; //슬롯 ID
			public sec_int product_type;//상품 종류
			public sec_int product_ref_id;//상품 ref_id
			public sec_int product_count;//상품 개수
			public sec_long product_price;//상품 가격
		}
	}
}
