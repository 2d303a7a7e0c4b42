using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One notice of the HUD's notification list: where it leads (dest, with its parameter) and
	/// its icon; a tap on it moves there.
	/// </summary>
	public class UI_AffordanceNotification_slot : MonoBehaviour
	{
		// UI_AffordanceNotification.tx_icons follows this order.
		public enum MoveToDest
		{
			character,
			enchant,
			skill,
			sub_quest,
			summon,
			guardian_growth_with_elemental,
			isabel,
			shop,
		}

		public MeshSprite icon;
		public ButtonControl btn;

		public MoveToDest dest;
		public int param;

		public void Setup(MoveToDest dest, int param, Texture icon_texture)
		{
			this.dest = dest;
			this.param = param;
			if (icon_texture != null)
			{
				icon.SetTexture(icon_texture);
			}
			btn.SetCallback(gameObject, "OnBtnMove");
		}

		void OnBtnMove(ButtonControl b)
		{
			UI_AffordanceNotification.instance.Move(dest, param);
		}
	}
}
