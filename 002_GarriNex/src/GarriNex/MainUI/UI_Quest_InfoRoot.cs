/*
 * Deactivates this popup panel's object once a fade-out finishes.
 */
using UnityEngine;

namespace GarriNex.MainUI
{
	public class UI_Quest_InfoRoot : TelteLor.UI.PopupPanel
	{
		private new void OnFadeEnd(bool is_fade_out)
		{
			if(is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
