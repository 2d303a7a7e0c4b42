using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// One monster's condition over it: its HP gauge and the turns before it attacks.
	/// </summary>
	public class UI_SingleMonsterCondition : MonoBehaviour
	{
		public TextLabel hp_gauge;
		public TextLabel remain_turn;

		public FieldMonster monster;

		public void Setup(FieldMonster m)
		{
			monster = m;
			Refresh();
		}

		public void Refresh()
		{
			if (monster == null)
			{
				return;
			}
			BattleMonster info = monster.GetBattleMonsterInfo();
			hp_gauge.SetText(string.Format("{0}/{1}", info.GetCurHp(), info.max_hp));
			remain_turn.SetText(info.IsAttackTurn() ? string.Empty : "1");
			transform.position = monster.transform.position + Vector3.up * 2f;
			gameObject.SetActive(monster.IsDead() == false);
		}
	}
}
