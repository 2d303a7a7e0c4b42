using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// A goal of a main quest (MainQuest.GetGoal): its table record and how far the user is.
	/// </summary>
	public sealed class MainQuestGoal
	{
		public RefQuestSub.RefQuestSub_Record goal_record;
		public int count;

		public MainQuestGoal(RefQuestSub.RefQuestSub_Record record, int count)
		{
			this.goal_record = record;
			this.count = count;
		}

		/// <summary>
		/// The goal monster's lines at a speech step; null when it has none there.
		/// </summary>
		public string[] GetTalk(int step)
		{
			if (this.goal_record.talk_text_id == 0)
			{
				return null;
			}
			return RefGameText.GetDescLines(this.goal_record.talk_text_id + step);
		}
	}
}
