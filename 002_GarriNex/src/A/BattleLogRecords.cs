using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The battle log's records.
	/// </summary>
	public static class BattleLogRecords
	{
		/// <summary>
		/// A monster of a battle: its ref id, level and HP left of its maximum.
		/// </summary>
		public sealed class MonsterRecord
		{
			public int ref_id;
			public int level;
			public int hp;
			public int max_hp;

			public MonsterRecord(int ref_id, int level, int hp, int max_hp)
			{
				this.ref_id = ref_id;
				this.level = level;
				this.hp = hp;
				this.max_hp = max_hp;
			}

			public JsonDic ToJson()
			{
				JsonDic d = new JsonDic();
				d.Add("ref_id", ref_id);
				d.Add("level", level);
				d.Add("hp", hp);
				d.Add("max_hp", max_hp);
				return d;
			}
		}
	}
}
