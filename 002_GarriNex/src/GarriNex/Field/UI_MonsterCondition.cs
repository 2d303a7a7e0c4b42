/*
 * Shows the level, name and HP of the field's target monster in a lazily created singleton panel
 * that starts hidden, with its boss skill tip off. Show turns it on and refreshes it, and Update
 * refreshes it every frame from the BattleMonster info of FieldControl's target monster.
 */
using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The target monster's condition: its name, level and HP, and the tip of a boss's skill.
	/// </summary>
	public class UI_MonsterCondition : MonoBehaviour
	{
		static UI_MonsterCondition _instance;

		public TextLabel monster_name;
		public TextLabel hp_value;
		public UI_BossSkillTip boss_skill_tip;

		public static UI_MonsterCondition instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("field/UI_MonsterCondition", typeof(GameObject))) as GameObject;
					obj.name = "UI_MonsterCondition";
					_instance = obj.GetComponent<UI_MonsterCondition>();
					FieldUI_AttachData.AttachToCamera(_instance);
					_instance.boss_skill_tip.gameObject.SetActive(false);
					_instance.gameObject.SetActive(false);
				}
				return _instance;
			}
		}

		public void Show()
		{
			gameObject.SetActive(true);
			Refresh();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		void Refresh()
		{
			// With no field control or no target, the labels stay unchanged.
			if (FieldControl.instance == null || FieldControl.instance.GetTargetMonster() == null)
			{
				return;
			}
			BattleMonster m = FieldControl.instance.GetTargetMonster().GetBattleMonsterInfo();
			// For example, a level 7 monster reads "Lv.7 " followed by its name from RefGameText.
			monster_name.SetText(string.Format("Lv.{0} {1}", m.level, GarriNex.SandBox.RefGameText.GetName(m.ref_id)));
			hp_value.SetText(string.Format("{0}/{1}", m.GetCurHp(), m.max_hp));
		}

		void Update()
		{
			Refresh();
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
