/*
 * Holds craft recipe records keyed by integer id and serves them by id or as a filtered list. The
 * parser first calls StartParse to empty the table, then MakeNewRecord once per row key, filling
 * in the returned record. Lookups then read the same dictionary, and GetInstance fetches the
 * shared table registered under "ref_craft".
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using System;

namespace GarriNex.SandBox
{
	public class RefCraft : RefDataTable
	{
		// 해쉬 테이블 인덱서 레퍼런스 아이디
		public Dictionary<int, RefCraft.RefCraft_Record> _table_data = new Dictionary<int, RefCraft.RefCraft_Record>();

		public RefCraft() : base()
		{

		}

		public override void StartParse()
		{
			// 기존 참조 테이블 데이터를 날린다 
			this._table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			// A non-numeric key makes int.Parse throw, and a repeated id makes Dictionary.Add
			// throw.
			int ikey = int.Parse(key);
			RefCraft.RefCraft_Record new_record = new RefCraft.RefCraft_Record();
			_table_data.Add(ikey, new_record);
			return new_record;
		}

		public RefCraft.RefCraft_Record FindCraftData(int craft_ref_id)
		{
			RefCraft.RefCraft_Record result = null;
			// An unknown id leaves the result null, so callers get null rather than an exception.
			if(!this._table_data.TryGetValue(craft_ref_id, out result))
			{
				return null;
			}
			return result;
		}

		public class Sort_By_Id : IComparer<RefCraft.RefCraft_Record>
		{
			public int Compare(RefCraft.RefCraft_Record a, RefCraft.RefCraft_Record b)
			{
				if(a.craft_ref_id < b.craft_ref_id)
				{
					return -1;
				}
				else if(a.craft_ref_id > b.craft_ref_id)
				{
					return 1;
				}
				return 0;
			}
		}

		public RefCraft.RefCraft_Record[] GetList(int char_mask)
		{
			List<RefCraft.RefCraft_Record> result_list = new List<RefCraft.RefCraft_Record>();
			foreach(RefCraft.RefCraft_Record rec in this._table_data.Values)
			{
				// Records needing no expertise (0) are never listed.
				if(rec.require_expertise != 0)
				{
					// A record is kept only when every bit it requires is set in the mask. For
					// example, requirement 0b0110 with mask 0b0111 passes, but with mask 0b0101 it
					// fails because 0b0100 != 0b0110.
					if((rec.require_expertise & char_mask) == rec.require_expertise)
					{
						result_list.Add(rec);
					}
				}
			}

			// Dictionary order is not defined, so sorting gives callers a stable ascending
			// craft_ref_id order.
			result_list.Sort(new RefCraft.Sort_By_Id());

			return result_list.ToArray();
		}

		public static RefCraft GetInstance()
		{
			// The `as` cast yields null if the table under that name is another type.
			return RefData.GetInstance().GetRefTableData("ref_craft") as RefCraft;
		}

		public class RefCraft_Record : RefDataRecord
		{
			public int		craft_ref_id;
			public string	craft_name;
			public int		require_expertise;
			public int		product_ref_id;
			public int		product_count;
			public int		requirement_ref_id;
			public int		requirement_count;
			public int		craft_time_min;
			public int		cost_gold;
			public int		cost_cash;
		}
	}
}
