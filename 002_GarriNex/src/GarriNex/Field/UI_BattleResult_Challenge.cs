using UnityEngine;
using System.Collections.Generic;
using TelteLor.UI;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// A challenge battle's result: the boss and the level reached, the score against the best
	/// score and the next grade's mission, the gold, experience and cash won, the best score's
	/// rewards (gold, cash, friendship points) when the grade went up, the items won (one slot
	/// each, made from item_source) and the missions the battle cleared.
	/// </summary>
	public class UI_BattleResult_Challenge : MonoBehaviour
	{
		public TextLabel txt_boss_name;
		public TextLabel txt_level;
		public TextLabel txt_score;
		public TextLabel txt_best_score;
		public TextLabel txt_mission_target;
		public TextLabel txt_next_floor;
		public Transform mission_clear_mark;
		public TextLabel txt_gold;
		public TextLabel txt_exp;
		public TextLabel txt_cash;
		public Transform best_score_reward;
		public TextLabel txt_best_score_gold;
		public TextLabel txt_best_score_cash;
		public TextLabel txt_best_score_friendship;
		public TextLabel txt_mission_count;
		public UI_BattleResult_Item item_source;

		protected List<UI_BattleResult_Item> items = new List<UI_BattleResult_Item>();

		/// <summary>
		/// The values of the challenge battle just finished. next_floor 0 is past the last grade:
		/// no mission is shown. The mission is cleared when the best score reaches its target.
		/// </summary>
		public void SetRewardInfo(int challenge_id, int mission_target_value, int score, int best_score, int next_floor, int challenge_level, int gold, int reward_xp, int reward_cash,
			int best_score_gold, int best_score_cash, int best_score_friendship, GameItem[] reward_items, GameItem[] best_score_reward_items, int mission_count)
		{
			txt_boss_name.SetText(GarriNex.SandBox.RefGameText.GetName(challenge_id));
			txt_level.SetText(challenge_level.ToString());
			txt_score.SetText(score.ToString());
			txt_best_score.SetText(best_score.ToString());

			txt_mission_target.gameObject.SetActive(next_floor != 0);
			txt_next_floor.gameObject.SetActive(next_floor != 0);
			txt_mission_target.SetText(mission_target_value.ToString());
			txt_next_floor.SetText(next_floor.ToString());
			mission_clear_mark.gameObject.SetActive(next_floor != 0 && best_score >= mission_target_value);

			txt_gold.SetText(gold.ToString());
			txt_exp.SetText(reward_xp.ToString());
			txt_cash.SetText(reward_cash.ToString());

			// The best score's rewards come only when the grade went up.
			bool grade_updated = best_score_gold != 0 || best_score_cash != 0 || best_score_friendship != 0 || best_score_reward_items.Length != 0;
			best_score_reward.gameObject.SetActive(grade_updated);
			txt_best_score_gold.SetText(best_score_gold.ToString());
			txt_best_score_cash.SetText(best_score_cash.ToString());
			txt_best_score_friendship.SetText(best_score_friendship.ToString());

			txt_mission_count.gameObject.SetActive(mission_count > 0);
			txt_mission_count.SetText(mission_count.ToString());

			foreach (UI_BattleResult_Item it in items)
			{
				Destroy(it.gameObject);
			}
			items.Clear();
			item_source.gameObject.SetActive(false);
			AddItems(reward_items);
			AddItems(best_score_reward_items);
			gameObject.SetActive(true);
		}

		void AddItems(GameItem[] list)
		{
			foreach (GameItem item in list)
			{
				GameObject go = Instantiate(item_source.gameObject) as GameObject;
				go.transform.SetParent(transform, false);
				go.transform.localPosition = item_source.transform.localPosition + new Vector3(items.Count * item_source.width, 0f, 0f);
				go.SetActive(true);
				UI_BattleResult_Item it = go.GetComponent<UI_BattleResult_Item>();
				it.Setup(item.item_ref_id, item.GetCount());
				items.Add(it);
			}
		}
	}
}
