using UnityEngine;
using System.Collections.Generic;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.Field
{
	/// <summary>
	/// A stage's result: the gold and experience won, the level reached and the items dropped
	/// (one slot each, made from item_source).
	/// </summary>
	public class UI_BattleResult_Normal : MonoBehaviour
	{
		public TextLabel txt_gold;
		public TextLabel txt_exp;
		public TextLabel txt_level;
		public UI_BattleResult_Item item_source;

		protected List<UI_BattleResult_Item> items = new List<UI_BattleResult_Item>();

		/// <summary>
		/// The values of the last battle (GameSession.battle_result); nothing shown without one.
		/// </summary>
		public void Setup(JsonDic result)
		{
			foreach (UI_BattleResult_Item it in items)
			{
				Destroy(it.gameObject);
			}
			items.Clear();
			item_source.gameObject.SetActive(false);
			if (result == null)
			{
				txt_gold.SetText("0");
				txt_exp.SetText("0");
				return;
			}
			// The values are kept as they were given (not as JSON numbers).
			txt_gold.SetText(System.Convert.ToInt64(result["gold_gained"]).ToString());
			// The exp is within the level: each level passed (a level takes level * pc_exp_per_level) adds its exp.
			long exp = System.Convert.ToInt64(result["exp_after"]) - System.Convert.ToInt64(result["exp_before"]);
			for (int level = System.Convert.ToInt32(result["level_before"]); level < System.Convert.ToInt32(result["level_after"]); level++)
			{
				exp += level * (long)GarriNex.SandBox.RefConstant.GetInstance().GetDouble("pc_exp_per_level");
			}
			txt_exp.SetText(exp.ToString());
			txt_level.SetText(System.Convert.ToInt32(result["level_after"]).ToString());
			List<object> dropped = result["dropped_items"] as List<object>;
			if (dropped == null)
			{
				return;
			}
			foreach (JsonDic d in dropped)
			{
				GameObject go = Instantiate(item_source.gameObject) as GameObject;
				go.transform.SetParent(transform, false);
				go.transform.localPosition = item_source.transform.localPosition + new Vector3(items.Count * item_source.width, 0f, 0f);
				go.SetActive(true);
				UI_BattleResult_Item it = go.GetComponent<UI_BattleResult_Item>();
				it.Setup(d.GetInt("item_ref_id"), d.ContainsKey("count") ? d.GetInt("count") : 1);
				items.Add(it);
			}
		}
	}
}
