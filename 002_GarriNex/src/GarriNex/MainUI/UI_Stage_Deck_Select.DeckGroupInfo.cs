namespace GarriNex.MainUI
{
	public partial class UI_Stage_Deck_Select
	{
		/// <summary>
		/// A battle group of a map with the level of its monsters.
		/// </summary>
		public class DeckGroupInfo
		{
			public int group_id;
			public int level;

			public DeckGroupInfo(int group_id, int level)
			{
				this.group_id = group_id;
				this.level = level;
			}
		}
	}
}
