namespace A
{
	/// <summary>
	/// The session's mailbox.
	/// </summary>
	public sealed partial class agv
	{
		public GarriNex.UserMessageDB message_db = new GarriNex.UserMessageDB();

		// 루비 (우편의 판매 제안): 캐시
		public long ruby
		{
			get { return this.cash; }
		}
	}
}
