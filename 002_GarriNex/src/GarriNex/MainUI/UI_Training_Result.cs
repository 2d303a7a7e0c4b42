using UnityEngine;
using TelteLor.UI;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The training screen's result: the skill just learned, its icon, name and new level.
	/// </summary>
	public class UI_Training_Result : MonoBehaviour
	{
		public MeshSprite icon;
		public TextLabel txt_name;
		public TextLabel txt_level;

		public void SetSkillResult(UI_Training_Skill_Item item)
		{
			A.skill_active_data skill = item.GetSkillActive();
			gameObject.SetActive(true);
			icon.SetTexture(skill.GetIconName(), AssetType.Atlas);
			txt_name.SetText(skill.GetName());
			txt_level.SetText(skill.GetLevelText());
		}
	}
}
