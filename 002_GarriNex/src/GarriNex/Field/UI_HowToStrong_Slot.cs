/*
 * Shows a HowToStrongData as an icon, a message and a count badge, and on click passes that data
 * by SendMessage to callback on callback_tar.
 */
using UnityEngine;

using TelteLor.UI;

namespace GarriNex.Field
{
	// 화력 증강 slot 하나
	[RequireComponent(typeof(ButtonControl))]
	public class UI_HowToStrong_Slot : MonoBehaviour {

		public class HowToStrongData
		{
			public MainUI.UI_AffordanceNotification_slot.MoveToDest dest;
			public int noti_count;
			public string message;

			public GameObject callback_tar;
			public string callback;
			public int param;
		}

		public MeshSprite icon;
		public TextLabel txt_noti;
		public TextLabel txt_msg;

		ButtonControl btn;

		HowToStrongData hts_data;

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
		}

		public void Setup(HowToStrongData data)
		{
			SetActive(true);
			
			hts_data = data;

			// Button lookup and callback registration run only on the first Setup.
			if ( btn == null ) {

				btn = gameObject.GetComponent<ButtonControl>();
				btn.SetCallback(gameObject, "OnBtnClick");
			}

			// dest's integer value indexes tx_icons, so it must lie within that array.
			icon.SetTexture(MainUI.UI_AffordanceNotification.instance.tx_icons[(int)hts_data.dest]);
			txt_msg.SetText(hts_data.message);

			if ( btn != null ) {
				// The badge hides when noti_count is zero or less, and its text changes only while
				// the button is enabled.
				txt_noti.gameObject.SetActive(hts_data.noti_count > 0);

				if ( btn.btn_enable )
					txt_noti.SetText(hts_data.noti_count.ToString());
			}
		}

		void OnBtnClick(ButtonControl b)
		{
			hts_data.callback_tar.SendMessage(hts_data.callback, hts_data);
		}
	}
}
