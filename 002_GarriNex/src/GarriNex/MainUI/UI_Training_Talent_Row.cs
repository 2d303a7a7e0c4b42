/*
 * Provides a talent row in the scroll list. The talent description panel is parented under it and
 * grows its target height, which falls back to item_height on detach or pool despawn.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
	public class UI_Training_Talent_Row : ScrollBoardItem
	{
		public float			item_height;
		public UI_Training_Talent_Item[]			slots;
		
		private void OnPool_Despawn()
		{
			target_height = item_height;
			RenderBase.EndAlphaFading(transform);
			foreach (UI_Training_Talent_Item s in slots)
				s.gameObject.SetActive(true);
		}

		public void AttachDesc(UI_Training_Talent_Desc desc)
		{
			target_height = item_height + desc.GetHeight();
			desc.gameObject.SetActive(true);
			ChildAttachData.AttachToParent(transform, desc.transform);
		}

		public void DetachDesc()
		{
			target_height = item_height;
		}

		/// <summary>
		/// Forwards the down-line flag to every slot in the row.
		/// </summary>
		public void ShowDownLine(bool b)
		{
			foreach (UI_Training_Talent_Item s in slots)
				s.ShowDownLine(b);
		}
	}
}
