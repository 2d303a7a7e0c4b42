using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The user's event dungeon entries left today, per map type, as the server gives them
	/// (stage_restraints: map_type, remain_count, max_count); a map type with none is free.
	/// </summary>
	public class StageRestraints
	{
		public class Constraint
		{
			public int map_type;
			public int remain_count;
			public int max_count;

			// the old event menu's names
			public int reward_left { get { return remain_count; } }
			public int today_total { get { return max_count; } }
		}

		public Constraint this[int map_type]
		{
			get { return GetConstraint(map_type); }
		}

		Dictionary<int, Constraint> constraints = new Dictionary<int, Constraint>();

		public void Parse(List<object> list)
		{
			if (list == null)
			{
				return;
			}
			foreach (JsonDic info in list)
			{
				Constraint c = new Constraint();
				c.map_type = info.GetInt("map_type");
				c.remain_count = info.GetInt("remain_count");
				c.max_count = info.GetInt("max_count");
				constraints[c.map_type] = c;
			}
		}

		public Constraint GetConstraint(int map_type)
		{
			Constraint c = null;
			constraints.TryGetValue(map_type, out c);
			return c;
		}
	}
}
