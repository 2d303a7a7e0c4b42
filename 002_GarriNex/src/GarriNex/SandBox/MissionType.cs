namespace GarriNex.SandBox
{
	/// <summary>
	/// The mission types of the sub quests and main quest goals, compared with a short
	/// mission_type.
	/// </summary>
	public static class MissionType
	{
		public const short Sweeping = 1;		// 몬스터 처치
		public const short Wanted = 2;			// 아이템 획득
		public const short Reconnaissance = 3;	// 탐험
		public const short Train = 21;			// 시설 방문
	}
}
