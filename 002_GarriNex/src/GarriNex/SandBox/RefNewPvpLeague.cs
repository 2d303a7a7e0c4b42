using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The PvP leagues: each its place in the chain (the first has is_start_league 1, each names
	/// the league it advances to, 0 at the top) and its sub step within its grade (league_sub_id,
	/// 1 or 0 where a grade begins).
	/// </summary>
	public class RefNewPvpLeague : RefDataTable
	{
		public Dictionary<int, RefNewPvpLeague_Record> _table_data = new Dictionary<int, RefNewPvpLeague_Record>();

		public static RefNewPvpLeague GetInstance()
		{
			return (RefNewPvpLeague)RefData.GetInstance().GetRefTableData("ref_new_pvp_league");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefNewPvpLeague_Record record = new RefNewPvpLeague_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public RefNewPvpLeague_Record[] GetList()
		{
			return new List<RefNewPvpLeague_Record>(_table_data.Values).ToArray();
		}

		/// <summary>
		/// The league of that ref id, else null.
		/// </summary>
		public RefNewPvpLeague_Record Get(int ref_id)
		{
			RefNewPvpLeague_Record record;
			_table_data.TryGetValue(ref_id, out record);
			return record;
		}

		public class RefNewPvpLeague_Record : RefDataRecord
		{
			public int ref_id;
			public int is_start_league;
			public int advance_league_ref_id;
			public int league_sub_id;
		}
	}
}
