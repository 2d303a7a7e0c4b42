using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A skill slot's description: the skill's name, cool turns and text, or the skill a later
	/// grade brings with the grade that opens it; the leader mark on the guardian's first slot.
	/// </summary>
	public class UI_Challenge_Desc_Skill : MonoBehaviour
	{
		public TextLabel txt_name;
		public TextLabel txt_cool;
		public TextLabel txt_desc;
		public TextLabel txt_open_grade;
		public Transform tr_leader;

		public void Setup(Skill skill, Skill next_skill, int next_open_grade, bool is_leader)
		{
			// 스킬이 없는 슬롯은 다음 등급의 스킬을 보인다
			Skill shown = skill != null ? skill : next_skill;
			txt_name.SetText(GarriNex.SandBox.RefGameText.GetName(shown.ref_id));
			txt_cool.SetText(shown.GetCoolTurn().ToString());
			txt_desc.SetTextBlocks(shown.GetDescriptionBlocks());
			txt_open_grade.gameObject.SetActive(next_skill != null);
			if (next_skill != null)
			{
				txt_open_grade.SetText(MultiLangTable.GetString("GUARDIAN_SKILL_OPEN_GRADE", next_open_grade));
			}
			tr_leader.gameObject.SetActive(is_leader);
		}
	}
}
