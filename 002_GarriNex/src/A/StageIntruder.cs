using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The unique monster that broke into the stage last won (GameSession.GetStageIntruder()): intruder, null when none
	/// came, as the stage win's _user_intruder gave it.
	/// </summary>
	public sealed class StageIntruder
	{
		public StageIntruder.Intruder intruder;

		public void Parse(JsonDic user_intruder)
		{
			this.intruder = user_intruder == null ? null : new StageIntruder.Intruder(user_intruder);
		}

		/// <summary>
		/// The intruder: its monster (monster_ref_id) and its name (name).
		/// </summary>
		public sealed class Intruder
		{
			public long monster_ref_id;
			public string name;

			public Intruder(JsonDic user_intruder)
			{
				this.monster_ref_id = user_intruder.GetLong("monster_ref_id");
				this.name = user_intruder.GetString("name");
			}
		}
	}
}
