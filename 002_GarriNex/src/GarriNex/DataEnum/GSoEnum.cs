namespace GarriNex.DataEnum
{
	/// <summary>
	/// The scenarios an npc speaks in (RivalNpcSpeech's speech types).
	/// </summary>
	public class GSoEnum
	{
		public static class enScenario
		{
			public const int syBATTLESPEECH_TEAMMATCH = RivalNpcSpeech.mercenary_speech_ready;	// before a team battle
		}
	}
}
