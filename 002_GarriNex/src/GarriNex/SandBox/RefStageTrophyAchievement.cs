using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The trophy achievement of a season's floor: the trophies won on its stages count for it.
	/// </summary>
	public class RefStageTrophyAchievement : RefDataTable
	{
		public Dictionary<int, RefStageTrophyAchievement_Record> _table_data = new Dictionary<int, RefStageTrophyAchievement_Record>();

		public RefStageTrophyAchievement() : base()
		{
		}

		public static RefStageTrophyAchievement GetInstance()
		{
			return (RefStageTrophyAchievement)RefData.GetInstance().GetRefTableData("ref_stage_trophy_achievement");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefStageTrophyAchievement_Record record = new RefStageTrophyAchievement_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The floor's achievement; null when the floor has none.
		/// </summary>
		public RefStageTrophyAchievement_Record Get(int season_id, int floor)
		{
			foreach (RefStageTrophyAchievement_Record record in _table_data.Values)
			{
				if (record.season_id == season_id && record.floor == floor)
					return record;
			}
			return null;
		}

		public class RefStageTrophyAchievement_Record : RefDataRecord
		{
			public int ref_id;
			public int season_id;
			public int floor;
			public int achievement_id;
		}
	}
}
