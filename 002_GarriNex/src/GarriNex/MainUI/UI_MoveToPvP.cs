using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The way to the Pub's battles: how many PvP matches the character's rp still pays for, and
	/// how many rivals of the bucket wait to be beaten (the hub's badges).
	/// </summary>
	public class UI_MoveToPvP
	{
		static UI_MoveToPvP _instance;
		public static UI_MoveToPvP instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UI_MoveToPvP();
				}
				return _instance;
			}
		}

		public int PvpRemainCount;
		public int RivalRemainCount;

		public void UpdateRemainCount()
		{
			A.PlayerCharacter pc = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			int rp_to_match = (int)DS.GameConfig.GetInstance().get_exist("pvp_rp_to_match");
			PvpRemainCount = (pc == null || rp_to_match <= 0) ? 0 : pc.rp / rp_to_match;

			int rivals = 0;
			foreach (MercenaryOpponent opponent in HanoiPhase.instance.GetGameData().GetMercenaryInfo().GetMercenaryBucket())
			{
				if (opponent.pc_data != null && opponent.is_victory == 0)
				{
					rivals++;
				}
			}
			RivalRemainCount = rivals;
		}
	}
}
