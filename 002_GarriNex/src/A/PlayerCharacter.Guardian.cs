namespace A
{
	/// <summary>
	/// The character's worn items (AtcGuardianData) over its inventory.
	/// </summary>
	public sealed partial class PlayerCharacter
	{
		// 가디언 튜토리얼이 읽는 옛 이름: 유저의 가디언들
		public GarriNex.GuardianManager pGuardians
		{
			get { return GarriNex.GuardianManager.instance; }
		}

		public AtcGuardianData GetGuardian()
		{
			return new AtcGuardianData(this.GetBag());
		}
	}
}
