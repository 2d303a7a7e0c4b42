using System.Collections;
using UnityEngine;

using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// A guardian's skill shown on its model (the character creation's guardian description).
	/// </summary>
	public static class GuardianPreview
	{
		/// <summary>
		/// Places the guardian's model, plays the skill's animation (its res_obj) to its end and
		/// removes the model; a skill the table has no row of (-1: none) shows the model only.
		/// </summary>
		public static IEnumerator PlaySkill(int guardian_ref_id, int skill_ref_id)
		{
			GameObject model = (GameObject)Object.Instantiate(Resources.Load("model/guardian_" + guardian_ref_id, typeof(GameObject)));
			model.AddComponent<GuardianModel>();
			model.SetActive(true);

			RefSkillActive.RefSkillActive_Record skill = RefSkillActive.GetInstance().FindSkill(skill_ref_id);
			Animation ani = model.GetComponent<Animation>();
			if (skill != null && ani != null && ani.Play(skill.res_obj))
			{
				while (ani.isPlaying)
					yield return null;
			}
			else
			{
				yield return null;
			}

			Object.Destroy(model);
		}
	}
}
