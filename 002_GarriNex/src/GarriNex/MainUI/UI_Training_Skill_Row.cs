/*
 * Provides a scroll row of skill slots whose target height grows by the attached description
 * panel's height and returns to item_height on detach or despawn.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
	public class UI_Training_Skill_Row : ScrollBoardItem
	{
		public float							item_height;
		public UI_Training_Skill_Item[]			slots;
		public TextLabel						sub_title;

		/// <summary>
		/// On pool despawn, the row restores its base height, ends alpha fades under it and
		/// reactivates every slot for reuse.
		/// </summary>
		private void OnPool_Despawn()
		{
			target_height = item_height;
			RenderBase.EndAlphaFading(transform);
			foreach (UI_Training_Skill_Item s in slots)
				s.gameObject.SetActive(true);
		}

		public void AttachDesc(UI_Training_Skill_Desc desc)
		{
			target_height = item_height + desc.GetHeight();
			desc.gameObject.SetActive(true);
			ChildAttachData.AttachToParent(transform, desc.transform);
		}

		public void DetachDesc()
		{
			target_height = item_height;
		}
	}
}
