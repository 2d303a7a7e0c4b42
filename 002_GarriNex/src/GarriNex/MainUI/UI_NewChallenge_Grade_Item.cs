using UnityEngine;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One grade of the challenge: its number, the best score that reaches it, its gold, cash and
	/// friendship points, its first item (source_slot, hidden when it gives none) and whether the
	/// user has reached it.
	/// </summary>
	public class UI_NewChallenge_Grade_Item : MonoBehaviour
	{
		public TextLabel txt_grade;
		public TextLabel txt_min_score;
		public TextLabel txt_gold;
		public TextLabel txt_cash;
		public TextLabel txt_friendship_point;
		public UI_ItemSlot source_slot;
		public Transform reached_mark;

		public void Setup(JsonDic grade, bool reached)
		{
			txt_grade.SetText(grade.GetInt("grade").ToString());
			txt_min_score.SetText(grade.GetInt("min_score").ToString());
			txt_gold.SetText(grade.GetInt("gold").ToString());
			txt_cash.SetText(grade.GetInt("cash").ToString());
			txt_friendship_point.SetText(grade.GetInt("friendship_point").ToString());
			reached_mark.gameObject.SetActive(reached);
			System.Collections.Generic.List<object> rewards = grade.GetArray("items");
			source_slot.gameObject.SetActive(rewards != null && rewards.Count > 0);
			if (source_slot.gameObject.activeSelf)
			{
				JsonDic first = (JsonDic)rewards[0];
				A.GameItem item = new A.GameItem();
				item.SetRefIdAndCount(first.GetInt("item_ref_id"), first.GetInt("count"));
				item.confirmed = true;
				source_slot.Setup(item);
			}
		}
	}
}
