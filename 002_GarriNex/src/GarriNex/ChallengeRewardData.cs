using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The challenge mode's rewards waiting for the user (the old challenge screen's badge counts
	/// them): the week's ranking reward while it is not taken, as the server's weekly reward check
	/// answered (DS.GameServer.RequestChallengeModeReward).
	/// </summary>
	public class ChallengeRewardData
	{
		static ChallengeRewardData instance;

		public static ChallengeRewardData GetInstance()
		{
			if (instance == null)
			{
				instance = new ChallengeRewardData();
			}
			return instance;
		}

		public List<JsonDic> reward_list = new List<JsonDic>();

		public void Setup(JsonDic weekly_reward)
		{
			reward_list.Clear();
			if (weekly_reward.GetInt("reward_cash") > 0 && !weekly_reward.GetBool("reward_received"))
			{
				reward_list.Add(weekly_reward);
			}
		}
	}
}
