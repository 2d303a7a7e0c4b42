namespace GarriNex.SandBox
{
	/// <summary>
	/// A sub-quest mission slot as the session model names it: the same record as SubMissionQuest.
	/// </summary>
	public class SubQuestMission : SubMissionQuest
	{
	}
}
