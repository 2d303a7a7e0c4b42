using System.Collections;
using TelteLor.MiniJSON;
using UnityEngine;

namespace A
{
	public sealed partial class GameServerClient : MonoBehaviour
	{
		/// <summary>
		/// Takes the reward of a stage trophy achievement's current step
		/// (get_stage_achievement_reward_req): the gold and cash, the items and the achievement's
		/// next step come with the answer.
		/// </summary>
		public IEnumerator RewardStageAchievement(int achievement_ref_id, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("achievement_ref_id", achievement_ref_id);
			yield return SendRequest("get_stage_achievement_reward_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				session.SetUserGame(response.GetDic("_user_game"));
				session.GetCurrentCharacter().AddRewardItems(response.GetArray("reward_items"));
				session.UpdateAchievements(response.GetArray("_user_achievement"));
			}
			result.CopyFrom(response);
		}
	}
}
