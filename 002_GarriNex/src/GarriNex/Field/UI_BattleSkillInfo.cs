/*
 * Shows the name of the skill in use for show_time seconds. The three Show...SkillInfo entry
 * points ignore everything but the skill and pass it to ShowSkill, which sets the label and
 * hide_time, and Update hides the label once Time.time reaches that time. The panel is a lazily
 * created singleton, loaded from field/UI_BattleSkillInfo and attached to the camera with its
 * label off.
 */
using UnityEngine;
using TelteLor.UI;
using A;
using GarriNex.SandBox;

namespace GarriNex.Field
{
	/// <summary>
	/// The name of the skill being used, shown for a moment as an attack starts.
	/// </summary>
	public class UI_BattleSkillInfo : MonoBehaviour
	{
		static UI_BattleSkillInfo _instance;

		public TextLabel skill_name;
		public float show_time = 1.5f;

		/// <summary>
		/// This is the Time.time at which the label hides, and each new skill resets it: skills at
		/// 10.0 s and 11.0 s keep the label up until 12.5 s.
		/// </summary>
		protected float hide_time;

		public static UI_BattleSkillInfo instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("field/UI_BattleSkillInfo", typeof(GameObject))) as GameObject;
					obj.name = "UI_BattleSkillInfo";
					_instance = obj.GetComponent<UI_BattleSkillInfo>();
					FieldUI_AttachData.AttachToCamera(_instance);
					_instance.skill_name.gameObject.SetActive(false);
				}
				return _instance;
			}
		}

		public static bool IsCreated()
		{
			return _instance != null;
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void ShowCharSkillInfo(FieldPC pc, BattleObject target, Skill skill, AttackResult result)
		{
			ShowSkill(skill);
		}

		public void ShowGuardianSkillInfo(Guardian guardian, BattleObject target, Skill skill, AttackResult result)
		{
			ShowSkill(skill);
		}

		public void ShowMonsterSkillInfo(FieldMonster monster, FieldPC target, Skill skill, AttackResult result)
		{
			ShowSkill(skill);
		}

		void ShowSkill(Skill skill)
		{
			// A null skill leaves the label as it was.
			if (skill == null)
			{
				return;
			}
			skill_name.SetText(RefGameText.GetName(skill.ref_id));
			skill_name.gameObject.SetActive(true);
			hide_time = Time.time + show_time;
		}

		void Update()
		{
			if (skill_name.gameObject.activeSelf && Time.time >= hide_time)
			{
				skill_name.gameObject.SetActive(false);
			}
		}

		void OnDestroy()
		{
			// The static is cleared only if it still points here, so the next access of instance
			// loads a new panel.
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
