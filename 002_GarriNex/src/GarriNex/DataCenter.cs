namespace GarriNex
{
	/// <summary>
	/// Shared kinds of the game's data: the rival NPCs' battle lines (the speech table's types,
	/// as RivalNpcSpeech reads them), the friends' guardians that may assist.
	/// </summary>
	public static class DataCenter
	{
		/// <summary>
		/// The friends' guardians that may assist: the ones the friend list holds (GameServerClient.LoadFriendGuardians).
		/// </summary>
		public class Friend_AssistList_Get2
		{
			static Friend_AssistList_Get2 _instance = new Friend_AssistList_Get2();

			public static Friend_AssistList_Get2 instance
			{
				get { return _instance; }
			}

			/// <summary>
			/// Null when there is none (page -1: all of them).
			/// </summary>
			public A.AssistGuardians DataResult(int page)
			{
				var guardians = A.GameServerClient.GetInstance().GetSession().GetFriendModule().GetFriendInfo().GetFriendPVs();
				if (guardians.Count == 0)
					return null;
				return new A.AssistGuardians(new System.Collections.Generic.List<A.FriendGuardians.FriendGuardian>(guardians.Values));
			}
		}

		public enum NpcMessageType
		{
			ReadyNpcMessage = RivalNpcSpeech.mercenary_speech_ready,
			WinNpcMessage = RivalNpcSpeech.mercenary_speech_result_win,
			LoseNpcMessage = RivalNpcSpeech.mercenary_speech_result_defeat,
		}
	}
}
