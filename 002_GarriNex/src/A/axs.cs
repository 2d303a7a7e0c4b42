using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The user's sub quest missions (agv.sus()), by slot.
	/// </summary>
	public sealed class axs
	{
		public Dictionary<short, JsonDic> sls = new Dictionary<short, JsonDic>();

		/// <summary>
		/// Replaces the slots the server sent; a null list changes nothing.
		/// </summary>
		public void slv(List<object> user_sub_quest_mission)
		{
			if (user_sub_quest_mission == null)
			{
				return;
			}
			foreach (JsonDic mission in user_sub_quest_mission)
			{
				this.sls[(short)mission.GetInt("slot_index")] = mission;
			}
		}
	}
}
