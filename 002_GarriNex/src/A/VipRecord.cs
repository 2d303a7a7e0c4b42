namespace A
{
	/// <summary>
	/// The user's VIP record (GameSession.GetVipRecord()): its level, the battle-finish charges used and the arena
	/// tries left; the same record the VIP screens read as premium_club.
	/// </summary>
	public sealed class VipRecord : GarriNex.ani_premium_club
	{
		public VipRecord(TelteLor.MiniJSON.JsonDic vip) : base(vip)
		{
		}

		// VIP 등급
		public int GetVipLevel()
		{
			return this.rank;
		}

		// 아레나 잔여 횟수
		public int GetArenaCountLeft()
		{
			return this.vip.GetInt("arena_count");
		}

		// 전투 완료 충전을 쓴 횟수
		public int GetChargeCount()
		{
			return this.vip.GetInt("charge_count");
		}
	}
}
