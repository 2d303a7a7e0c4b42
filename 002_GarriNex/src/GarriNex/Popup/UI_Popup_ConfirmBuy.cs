using UnityEngine;
using System.Collections;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.Popup
{
	/// <summary>
	/// Asks to pay cash for time: a guardian busy on an expedition back now (its mission ended at
	/// once, for cash by the time left). OK sends the request; a refusal is shown with the common
	/// error popup.
	/// </summary>
	public class UI_Popup_ConfirmBuy : PopupPanel
	{
		private static UI_Popup_ConfirmBuy _instance;
		public static UI_Popup_ConfirmBuy instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_ConfirmBuy", typeof(GameObject)));
					obj.name = "UI_Popup_ConfirmBuy";
					_instance = obj.GetComponent<UI_Popup_ConfirmBuy>();
					MainUI.MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_title;
		public TextLabel desc;
		public ButtonControl btn_confirm;
		public ButtonControl btn_cancel;

		int mission_ref_id;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_confirm.SetCallback(gameObject, "OnBtnConfirm");
			btn_cancel.SetCallback(gameObject, "OnBtnCancel");
		}

		void Open(string title, string message)
		{
			txt_title.SetText(title);
			desc.SetText(message);
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		void Close()
		{
			InputModule.LayerDown();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}

		void OnBtnCancel(ButtonControl b)
		{
			Close();
		}

		IEnumerator OnBtnConfirm(ButtonControl b)
		{
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().finish_expedition_instant_req(mission_ref_id, result);
			Close();
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			MainUI.UI_Expedition.instance.UpdateMission();
			MainUI.UI_Expedition_Select.instance.RefreshCurItem();
		}

		/// <summary>
		/// The guardian's mission ended now, so the guardian comes back.
		/// </summary>
		public static void Spawn_MaintenanceClear(Guardian g)
		{
			GuardianExpedition.GuardianOnMission job = MainUI.UI_Expedition.instance.GetUserGuardianExpeditionInfo().FindGuardianOnMission(g.GetGuardianUid());
			if (job == null)
				return;

			instance.mission_ref_id = job.mission_ref_id;
			System.TimeSpan left = System.DateTime.Parse(job.end_time) - MainUI.UI_Expedition.GetServedUtcTime();
			instance.Open(MultiLangTable.GetString("POPUP_TITLE_CONFIRM"), MultiLangTable.GetString("POPUP_EXPEDITION_MAINTENANCE_CLEAR", g.GetName(), ScheduledEvent.FormatRemainTime(left)));
		}
	}
}
