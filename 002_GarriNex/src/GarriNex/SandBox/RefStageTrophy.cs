using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// A stage's trophies in order: the turns a win must take at most to earn the trophy after
	/// trophy_count ones already won (the server counts a trophy for each condition the turns reach).
	/// </summary>
	public class RefStageTrophy : RefDataTable
	{
		public Dictionary<int, RefStageTrophy_Record> _table_data = new Dictionary<int, RefStageTrophy_Record>();

		public RefStageTrophy() : base()
		{
		}

		public static RefStageTrophy GetInstance()
		{
			return (RefStageTrophy)RefData.GetInstance().GetRefTableData("ref_stage_trophy");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefStageTrophy_Record record = new RefStageTrophy_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The next trophy of the map once trophy_count are won; null when all are won.
		/// </summary>
		public RefStageTrophy_Record GetTrophyInfo(int map_ref_id, int trophy_count)
		{
			foreach (RefStageTrophy_Record record in _table_data.Values)
			{
				if (record.map_ref_id == map_ref_id && record.trophy_count == trophy_count)
					return record;
			}
			return null;
		}

		public class RefStageTrophy_Record : RefDataRecord
		{
			public int ref_id;
			public int map_ref_id;
			public int trophy_count;
			public int condition_turn;
		}
	}
}
