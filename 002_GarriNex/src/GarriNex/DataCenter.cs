namespace GarriNex
{
	/// <summary>
	/// Shared kinds of the game's data: the rival NPCs' battle lines (the speech table's types,
	/// as RivalNpcSpeech reads them).
	/// </summary>
	public static class DataCenter
	{
		public enum NpcMessageType
		{
			ReadyNpcMessage = RivalNpcSpeech.mercenary_speech_ready,
			WinNpcMessage = RivalNpcSpeech.mercenary_speech_result_win,
			LoseNpcMessage = RivalNpcSpeech.mercenary_speech_result_defeat,
		}
	}
}
