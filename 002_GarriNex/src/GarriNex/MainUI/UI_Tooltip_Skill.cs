using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The tooltip of a monster's skill: the monster's name and level, its skill's name and
	/// description, on a board.
	/// </summary>
	public class UI_Tooltip_Skill : MonoBehaviour
	{
		public FrameBoard board;
		public TextLabel txt_name;
		public TextLabel txt_skill;
		public TextLabel txt_desc;

		public void Setup(RefMonster.RefMonster_Record monster, int level)
		{
			txt_name.SetText(level > 0 ? string.Format("Lv.{0} {1}", level, RefGameText.GetName(monster.ref_id)) : RefGameText.GetName(monster.ref_id));
			txt_skill.SetText(RefGameText.GetName(monster.skill_ref_id));
			txt_desc.SetText(RefGameText.GetDesc(monster.skill_ref_id));
		}

		/// <summary>
		/// A monster of the team pick's strip: its name and level, its skills' names and the first
		/// one's description; false, with nothing set, for a monster without skills.
		/// </summary>
		public bool Setup(string name, int level, int searies, A.skill_active_data[] skills)
		{
			if (skills == null || skills.Length == 0)
				return false;
			string[] names = new string[skills.Length];
			for (int i = 0; i < skills.Length; ++i)
				names[i] = skills[i].GetName();
			txt_name.SetText(level > 0 ? string.Format("Lv.{0} {1}", level, name) : name);
			txt_skill.SetText(string.Join(", ", names));
			txt_desc.SetText(RefGameText.GetDesc(skills[0].GetSkillId()));
			return true;
		}
	}
}
