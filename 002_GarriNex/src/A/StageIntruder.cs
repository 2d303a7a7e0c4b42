using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The unique monster that broke into the stage last won (GameSession.stw()): sjb, null when none
	/// came, as the stage win's _user_intruder gave it.
	/// </summary>
	public sealed class StageIntruder
	{
		public StageIntruder.axh sjb;

		public void sja(JsonDic user_intruder)
		{
			this.sjb = user_intruder == null ? null : new StageIntruder.axh(user_intruder);
		}

		/// <summary>
		/// The intruder: its monster (rkm) and its name (rkn).
		/// </summary>
		public sealed class axh
		{
			public long rkm;
			public string rkn;

			public axh(JsonDic user_intruder)
			{
				this.rkm = user_intruder.GetLong("monster_ref_id");
				this.rkn = user_intruder.GetString("name");
			}
		}
	}
}
