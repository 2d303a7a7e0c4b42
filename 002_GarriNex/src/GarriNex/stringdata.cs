namespace GarriNex
{
	/// <summary>
	/// Fixed numbers of the game's data (PCDATA: the character's).
	/// </summary>
	public static class stringdata
	{
		public static class PCDATA
		{
			// 보유할 수 있는 수호영웅 수
			public const int rua = 200;
		}
	}
}
