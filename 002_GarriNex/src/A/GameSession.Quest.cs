using System;

namespace A
{
	/// <summary>
	/// The sub quests and the user's clock under the names GameData's callers use
	/// (GameData.Instance.UserControlData); the expedition, the clock and the screen tip under the
	/// names of SandBoxManager's callers (savesandbox, uiprocesstip).
	/// </summary>
	public sealed partial class GameSession
	{
		// 서브 퀘스트 미션 (GetSubQuestMission(), GetSubMissionQuest()와 같은 진행)
		public SubQuestMissionProgress sub_quest
		{
			get { return this.GetSubQuestMission(); }
		}

		public SubQuestMissionProgress sub_mission_quest
		{
			get { return this.GetSubQuestMission(); }
		}

		// 필드의 이름 (MissionData)
		public SubQuestMissionProgress GetMissionData()
		{
			return this.GetSubQuestMission();
		}

		// 일일 퀘스트 (서브 트레인 퀘스트)
		public SubQuestTrainProgress sub_train_quest
		{
			get { return this.GetSubQuestTrain(); }
		}

		/// <summary>
		/// How far the server's clock is ahead of this machine's (UTC).
		/// </summary>
		public TimeSpan GetUserTime()
		{
			return GameServerClient.GetInstance().ServerTime - DateTime.UtcNow;
		}

		public GuardianExpedition user_expedition
		{
			get { return this.GetExpedition(); }
		}

		public TimeSpan sandbox_delta_sec
		{
			get { return this.GetUserTime(); }
		}

		public void ForceSetProcessType(GarriNex.SandBox.UIProcessTip tip)
		{
			this.ChangeProcessTip(tip);
		}
	}
}
