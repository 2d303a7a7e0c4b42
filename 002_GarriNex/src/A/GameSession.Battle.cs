namespace A
{
	/// <summary>
	/// The session as the field reads it: the character, the level the user first entered the
	/// battle with, the field's action data.
	/// </summary>
	public sealed partial class GameSession
	{
		public int first_time;
		GarriNex.Field.ACD_ActionData action_data = new GarriNex.Field.ACD_ActionData();
		StageProgress stage_progress = new StageProgress();

		// 스테이지 진행 (맵별 트로피)
		public StageProgress GetStageProgress()
		{
			return stage_progress;
		}

		public GarriNex.Field.ACD_ActionData getActionData()
		{
			return action_data;
		}

		public PlayerCharacter GetMyData()
		{
			return GetCurrentCharacter();
		}

		/// <summary>
		/// The character being played.
		/// </summary>
		public PlayerCharacter GetCurrentPC()
		{
			return GetCurrentCharacter();
		}
	}
}
