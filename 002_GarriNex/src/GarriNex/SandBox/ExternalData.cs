namespace GarriNex.SandBox
{
	/// <summary>
	/// Data of other users the client loads on demand.
	/// </summary>
	public class ExternalData
	{
		/// <summary>
		/// A guild member's character, loaded for the member list.
		/// </summary>
		public class GuildMemberPcData
		{
		}
	}
}
