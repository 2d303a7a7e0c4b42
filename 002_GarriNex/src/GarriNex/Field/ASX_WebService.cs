namespace GarriNex.Field
{
	/// <summary>
	/// The channels the field's battle packets go through to the server: the stage battle and
	/// the PVP battle.
	/// </summary>
	public static class ASX_WebService
	{
		public static readonly Channel stage_battle_channel = new Channel();
		public static readonly Channel pvp_battle_channel = new Channel();

		public class Channel
		{
			/// <summary>
			/// The handler sends the packet and hands the answer on.
			/// </summary>
			public void SendMessage(ASX_SandBoxPacketHandler handler, ScStageExBattle packet)
			{
				handler.Send(this, packet);
			}
		}
	}
}
