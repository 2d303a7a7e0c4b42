using System.Collections.Generic;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The character's levels (ref_pc_level), keyed "class type:level": what reaching the next
	/// level gives, the talent points (talent_succescount).
	/// </summary>
	public class PcLevelTable : RefDataTable
	{
		public Dictionary<string, PcLevel> dataList = new Dictionary<string, PcLevel>();

		public override void StartParse()
		{
			dataList.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			PcLevel record = new PcLevel();
			dataList.Add(key, record);
			return record;
		}

		public class PcLevel : RefDataRecord
		{
			public int class_type;
			public int level;
			public int talent_succescount;

			// 공통 결과: a row is its level's
			public int id { get { return level; } }
		}
	}
}
