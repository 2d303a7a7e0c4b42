using System.Collections.Generic;
using GarriNex.Field;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The opponent matched for the next battle. It outlives the lobby, which the change to the
	/// field releases: the field takes it for the battle's packet. The ready screen (UI_PvP_Ready)
	/// is a child of the lobby's view; it shows the matched opponent before the arena.
	/// </summary>
	public partial class UI_PvP
	{
		static AVA_PVPGateway next_gateway;

		public UI_PvP_Ready ready;

		public void SetNextGateway( AVA_PVPGateway gateway )
		{
			next_gateway = gateway;
		}

		public AVA_PVPGateway GetNextGateway()
		{
			return next_gateway;
		}

		/// <summary>
		/// The matched opponent's deck by its account and character ("account:pc"), as the ready
		/// screen reads it (DataBaseBase).
		/// </summary>
		public Dictionary<string, List<A.Guardian>> user_guardians_all
		{
			get
			{
				Dictionary<string, List<A.Guardian>> all = new Dictionary<string, List<A.Guardian>>();
				if (next_gateway != null)
					all[next_gateway.account_id + ":" + next_gateway.pc_uid] = next_gateway.guardians;
				return all;
			}
		}
	}
}
