namespace A
{
	/// <summary>
	/// The session's mailbox.
	/// </summary>
	public sealed partial class GameSession
	{
		public GarriNex.UserMessageDB message_db = new GarriNex.UserMessageDB();

		// 내 정보 (우편 보상): 선택한 캐릭터
		public PlayerCharacter GetMyInfo()
		{
			return this.GetCurrentCharacter();
		}

		// 루비 (우편의 판매 제안): 캐시
		public long ruby
		{
			get { return this.cash; }
		}
	}
}
