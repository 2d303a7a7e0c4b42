using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The tip over a held monster: its name and level. A dead monster shows none.
	/// </summary>
	public class UI_SelectSkill_MonsterTip : MonoBehaviour
	{
		public TextLabel monster_name;
		public TextLabel monster_level;

		public bool Show(FieldMonster m)
		{
			if (m == null || m.IsDead()) { return false; }
			BattleMonster info = m.GetBattleMonsterInfo();
			gameObject.SetActive(true);
			monster_name.SetText(GarriNex.SandBox.RefGameText.GetName(info.ref_id));
			monster_level.SetText(info.level.ToString());
			return true;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
