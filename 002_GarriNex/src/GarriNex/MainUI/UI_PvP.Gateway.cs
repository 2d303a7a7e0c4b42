using GarriNex.Field;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The opponent matched for the next battle. It outlives the lobby, which the change to the
	/// field releases: the field takes it for the battle's packet.
	/// </summary>
	public partial class UI_PvP
	{
		static AVA_PVPGateway next_gateway;

		public void SetNextGateway( AVA_PVPGateway gateway )
		{
			next_gateway = gateway;
		}

		public AVA_PVPGateway GetNextGateway()
		{
			return next_gateway;
		}
	}
}
