/*
 * Shows a boss skill's description in a fading panel with the name label hidden; Hide deactivates
 * the panel at once.
 */
using UnityEngine;
using TelteLor.UI;
using TelteLor.Scene;

using Skill = A.Skill;

namespace GarriNex.Field
{
	public class UI_BossSkillTip : AlphaFader
	{
		public TextLabel tip_name;
		public TextLabel tip_desc;

		public void Show(Skill skill)
		{
			tip_name.gameObject.SetActive(false);
			tip_desc.SetTextBlocks(skill.GetDescriptionBlocks());

			gameObject.SetActive(true);
			// Resetting to faded-out first makes every Show fade in from transparent.
			SetFadeOut();
			FadeIn();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
