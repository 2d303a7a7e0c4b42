using UnityEngine;
using TelteLor.UI;

namespace GarriNex.Field
{
	/// <summary>
	/// The tooltip over a held skill icon: the skill's name and description.
	/// </summary>
	public class UI_SelectSkill_Tip : MonoBehaviour
	{
		public TextLabel tip_name;
		public TextLabel tip_desc;

		public void Show(UI_SelectSkill_Icon skill_icon)
		{
			if (skill_icon == null || skill_icon.pc_skill == null) { return; }
			gameObject.SetActive(true);
			tip_name.SetText(GarriNex.SandBox.RefGameText.GetName(skill_icon.pc_skill.ref_id));
			tip_desc.SetTextBlocks(skill_icon.pc_skill.GetDescriptionBlocks());
			transform.position = skill_icon.transform.position;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
