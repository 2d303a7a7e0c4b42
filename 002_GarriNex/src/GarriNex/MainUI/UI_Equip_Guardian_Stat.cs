using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A guardian's stat panel: its name, level, attack, defense, hp and critical.
	/// </summary>
	public class UI_Equip_Guardian_Stat : MonoBehaviour
	{
		public TextLabel txt_name;
		public TextLabel txt_level;
		public TextLabel attack;
		public TextLabel defense;
		public TextLabel max_hp;
		public TextLabel critical;

		public void Setup(Guardian g)
		{
			txt_name.SetText(g.GetName());
			txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", g.level));
			g.RefreshBattleStats();
			attack.SetText(g.GetAttack().ToString());
			defense.SetText(g.GetDefense().ToString());
			max_hp.SetText(g.max_hp.ToString());
			critical.SetText(g.GetCritical().ToString());
		}

		// 패널의 버튼이 받는 입력 레이어
		public void SetInputLayer(int layer)
		{
			BaseControl.SetInputLayer(transform, layer);
		}
	}
}
