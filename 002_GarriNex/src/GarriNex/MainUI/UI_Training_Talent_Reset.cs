/*
 * Provides a scroll item whose reset button, bound in Start, opens the passive-skill reset
 * purchase popup, as the talent list's own reset button does.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
	public class UI_Training_Talent_Reset : ScrollBoardItem
	{
		public TextLabel							cash_value;
		public ButtonControl						btn_reset;

		public override void Start()
		{
			base.Start();
			btn_reset.SetCallback(gameObject, "OnBtnReset");
		}

		private void OnBtnReset(ButtonControl b)
		{
			GarriNex.Popup.UI_Popup_Buy.Spawn_ResetPassiveSkills();
		}
	}
}
