using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The benefits of each VIP rank: per rank its benefit types and their values (a bonus, a
	/// count of uses a day, ...).
	/// </summary>
	public class RefVipBenefit : RefDataTable
	{
		public Dictionary<string, RefVipBenefit_Record> table_data = new Dictionary<string, RefVipBenefit_Record>();
		Dictionary<int, List<RefVipBenefit_Record>> by_rank = new Dictionary<int, List<RefVipBenefit_Record>>();

		public static RefVipBenefit GetInstance()
		{
			return RefData.GetInstance().GetRefTableData("ref_vip_benefit") as RefVipBenefit;
		}

		public override void StartParse()
		{
			table_data.Clear();
			by_rank.Clear();
		}

		/// <summary>
		/// The row key is "rank:benefit_type".
		/// </summary>
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefVipBenefit_Record record = new RefVipBenefit_Record();
			table_data.Add(key, record);
			return record;
		}

		public override void PostLinkDatas()
		{
			by_rank.Clear();
			foreach (RefVipBenefit_Record r in table_data.Values)
			{
				List<RefVipBenefit_Record> list;
				if (!by_rank.TryGetValue(r.rank, out list))
				{
					list = new List<RefVipBenefit_Record>();
					by_rank.Add(r.rank, list);
				}
				list.Add(r);
			}
		}

		/// <summary>
		/// The rank's benefits; an empty list for a rank with none.
		/// </summary>
		public List<RefVipBenefit_Record> Get(int rank)
		{
			List<RefVipBenefit_Record> list;
			return by_rank.TryGetValue(rank, out list) ? list : new List<RefVipBenefit_Record>();
		}

		/// <summary>
		/// The rank's benefit of that type, else null.
		/// </summary>
		public RefVipBenefit_Record GetVipBenefit(int rank, int benefit_type)
		{
			RefVipBenefit_Record r;
			table_data.TryGetValue(rank + ":" + benefit_type, out r);
			return r;
		}

		/// <summary>
		/// The benefit of that type at the lowest rank above the grade that has it, else null.
		/// </summary>
		public RefVipBenefit_Record GetNextBenefit(int grade, int benefit_type)
		{
			RefVipBenefit_Record next = null;
			foreach (RefVipBenefit_Record r in table_data.Values)
			{
				if (r.benefit_type == benefit_type && r.rank > grade && (next == null || r.rank < next.rank))
				{
					next = r;
				}
			}
			return next;
		}

		/// <summary>
		/// The most goblin shop slots a rank opens (0 when no rank has the benefit).
		/// </summary>
		public int GetMaxGoblinShopOpenSlot()
		{
			int max = 0;
			foreach (RefVipBenefit_Record r in table_data.Values)
			{
				if (r.benefit_type == (int)AD.GameConst.ENUM_VIP_BENEFIT_TYPE.OPEN_GOBLIN_SHOP_SLOT && r.benefit_value > max)
				{
					max = r.benefit_value;
				}
			}
			return max;
		}

		public class RefVipBenefit_Record : RefDataRecord
		{
			public int rank;
			public int benefit_type;
			public int benefit_value;

			// 이 혜택의 프리미엄 클럽 등급 (= VIP 등급)
			public int premium_club
			{
				get { return rank; }
			}
		}
	}
}
