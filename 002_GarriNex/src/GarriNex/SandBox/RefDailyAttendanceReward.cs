/*
 * Holds daily attendance reward records keyed by their raw string key, and groups them by month.
 * The parser calls StartParse to clear both maps, then MakeNewRecord for each row. PostLinkDatas
 * then rebuilds the month grouping from every record. Get and ContainsMonth read only that
 * grouping, so they see nothing until PostLinkDatas has run.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox
{
	public class RefDailyAttendanceReward : RefDataTable
	{
		// 보상 종류 (출석 이벤트, 보상 팝업)
		public const int COM_REWARD_TYPE_GOLD = 10;
		public const int COM_REWARD_TYPE_CASH = 30;
		public const int COM_REWARD_TYPE_LIGHT_STONE = 70;
		public const int COM_REWARD_TYPE_JEWEL = 20;
		public const int COM_REWARD_TYPE_REFILL_FAITH = 40;
		public const int COM_REWARD_TYPE_SKILL = 80;
		public const int COM_REWARD_TYPE_GUARDIAN = 90;

		public Dictionary<string, RefDailyAttendanceReward_Record> table_data	= new Dictionary<string, RefDailyAttendanceReward_Record>();	// 월 별 일차 별로 지급되는 보상
		public Dictionary<int, List<RefDailyAttendanceReward_Record>> table_data_by_month = new Dictionary<int, List<RefDailyAttendanceReward_Record>>();	// 월별로 1~31날짜에 지급되는 보상

		public RefDailyAttendanceReward()
			:base()
		{ }

		public static RefDailyAttendanceReward GetInstance()
		{
			  return RefData.GetInstance().GetRefTableData("ref_daily_attendance_reward") as RefDailyAttendanceReward;
		}

		public override void StartParse()
		{
			table_data.Clear();
			table_data_by_month.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefDailyAttendanceReward_Record new_record = new RefDailyAttendanceReward_Record();
			// A duplicate key makes Dictionary.Add throw, so each row key must be unique.
			table_data.Add(key, new_record);
			return new_record;
		}

		public override void PostLinkDatas()
		{
			// Cleared again so a repeated call rebuilds the grouping rather than appending
			// duplicate records.
			table_data_by_month.Clear();

			foreach(RefDailyAttendanceReward_Record record_record in table_data.Values)
			{
				List<RefDailyAttendanceReward_Record> day_list = null;
				if(table_data_by_month.TryGetValue(record_record.month, out day_list) == false)
				{
					day_list = new List<RefDailyAttendanceReward_Record>();
					table_data_by_month.Add(record_record.month, day_list);
				}

				// Each month's list follows dictionary enumeration order and is not sorted by
				// days_to_reward.
				day_list.Add(record_record);
			}
		}

		public bool ContainsMonth(int month)
		{
			return table_data_by_month.ContainsKey(month);
		}

		public List<RefDailyAttendanceReward_Record> Get(int month)
		{
			List<RefDailyAttendanceReward_Record> result = null;
			// A month with no records returns null, so callers should check the result or call
			// ContainsMonth first.
			bool is_finded = table_data_by_month.TryGetValue(month, out result);
			return result;
		}

		public class RefDailyAttendanceReward_Record : RefDataRecord
		{
			public int		month;				// 월
			public int		days_to_reward;		// 1~31
			public int		reward_type;
			public int		reward_param1;
			public int		reward_param2;
		}
	}
}
