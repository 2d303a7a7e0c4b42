using TelteLor.MiniJSON;

namespace GarriNex.Field
{
	/// <summary>
	/// The battle sandbox's state: the seeds of a replayed battle by sequence and the one in use,
	/// and the PVP battle's answer handler.
	/// </summary>
	public static class SMS_SandBoxManager
	{
		public static int current_replay_seed_id_index;
		public static int[] current_replay_seed_ids = new int[0];

		public static class PvpBattleCaller
		{
			/// <summary>
			/// The PVP battle's packet was answered: the field presents the opponent.
			/// </summary>
			public static void OnRecieveResultPvP(ScStageExBattle packet, JsonDic result)
			{
				FieldControl.instance.OnRecieveResultPvP();
			}
		}
	}
}
