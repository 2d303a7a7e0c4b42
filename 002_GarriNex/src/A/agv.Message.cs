namespace A
{
	/// <summary>
	/// The session's mailbox.
	/// </summary>
	public sealed partial class agv
	{
		public GarriNex.UserMessageDB message_db = new GarriNex.UserMessageDB();
	}
}
