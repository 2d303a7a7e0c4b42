namespace A
{
	/// <summary>
	/// The session under the names the item screens read it by.
	/// </summary>
	public sealed partial class GameSession
	{
		// 지금 캐릭터
		public PlayerCharacter GetCharData()
		{
			return this.GetCurrentCharacter();
		}

		// 사용자 기록이 바뀔 때마다 (_user_game)
		public int revision;

		// VIP
		public VipRecord GetVipRecord()
		{
			return new VipRecord(this.vip);
		}

		// PvP 기록 (리그)
		public DS.UserArenaInfo GetPvpRecord()
		{
			return this.GetArenaInfo();
		}
	}
}
