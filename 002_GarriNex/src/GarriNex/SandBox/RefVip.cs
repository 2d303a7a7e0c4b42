using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The VIP ranks: per rank the points it takes, its club level and the reward it gives once
	/// reached (its type, amount and item).
	/// </summary>
	public class RefVip : RefDataTable
	{
		public Dictionary<int, RefVip_Record> table_data = new Dictionary<int, RefVip_Record>();

		public static RefVip GetInstance()
		{
			return RefData.GetInstance().GetRefTableData("ref_vip") as RefVip;
		}

		public override void StartParse()
		{
			table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefVip_Record record = new RefVip_Record();
			table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The rank's record, else null.
		/// </summary>
		public RefVip_Record Get(int rank)
		{
			RefVip_Record r;
			table_data.TryGetValue(rank, out r);
			return r;
		}

		public class RefVip_Record : RefDataRecord
		{
			public int rank;
			public int premium_point;
			public int premium_club;
			public int reward_type;
			public int reward_amount;
			public int reward_item_ref_id;
		}
	}
}
