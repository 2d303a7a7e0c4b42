using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The user's sub train quests (agv.sut()), by slot.
	/// </summary>
	public sealed class SubTrainQuestList
	{
		public Dictionary<short, JsonDic> train_quest = new Dictionary<short, JsonDic>();

		/// <summary>
		/// Replaces the slots the server sent; a null list changes nothing.
		/// </summary>
		public void sml(List<object> user_sub_train_quest)
		{
			if (user_sub_train_quest == null)
			{
				return;
			}
			foreach (JsonDic quest in user_sub_train_quest)
			{
				this.train_quest[(short)quest.GetInt("slot_index")] = quest;
			}
		}
	}
}
