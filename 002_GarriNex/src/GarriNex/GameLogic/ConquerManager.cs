namespace GarriNex.GameLogic
{
	/// <summary>
	/// How far a season's floor is conquered: the number of its normal stages cleared.
	/// </summary>
	public class ConquerManager
	{
		private static ConquerManager instance;

		public static ConquerManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ConquerManager();
				}
				return instance;
			}
		}

		public int GetConquerStep(int season_id, int floor)
		{
			int step = 0;
			foreach (SandBox.RefMap.RefMap_Record map in StageInfo.NormalMaps())
			{
				if (map.season_id == season_id && map.floor == floor && StageInfo.IsCleared(map))
				{
					step++;
				}
			}
			return step;
		}
	}
}
