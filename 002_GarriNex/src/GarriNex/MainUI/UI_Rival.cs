/*
 * A rival popup panel, created on first access from a Resources prefab and attached to the camera,
 * then hidden by InitSingleton. Show fades it in, hides the bottom HUD, refreshes the bucket and
 * reward lists and starts the sponsor NPC's main speech. Hide fades out, restores the HUD and ends
 * PvP, and OnFadeEnd deactivates the object once the fade-out finishes.
 */
using UnityEngine;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

using GarriNex.Popup;
using GarriNex.SandBox;

namespace GarriNex.MainUI {
	public class UI_Rival : TelteLor.UI.PopupPanel {
		static UI_Rival	_instance = null;
		public static UI_Rival	instance {
			get {
				if ( _instance == null )
				{
					GameObject resource	= (GameObject)GameObject.Instantiate(Resources.Load ( "ui/UI_Rival", typeof(GameObject)));
					_instance	= resource.GetComponent<UI_Rival>();
					
					if (_instance != null)
					{
						MainUI_AttachData.AttachToCamera(_instance);
						resource.SetActive(true);
						_instance.SendMessage ( "InitSingleton" );
					}                   
				}
				
				return _instance;                   
			}
		}

		/// <summary>
		/// Checks without touching instance, so it never creates the panel.
		/// </summary>
		public static bool IsShowed() {
			return _instance != null && _instance.gameObject.activeSelf;
		}

		public ButtonControl	btn_help;
		public UI_Rival_RewardDetail	popup_reward_detail;

		public UI_Rival_BucketList	bucket_list;
		public UI_Rival_RewardList	reward_list;

		void InitSingleton() {
			popup_reward_detail.gameObject.SetActive (false);
			synced_back_button.SetCallback (this.gameObject, "OnBtnClose");
			btn_help.SetCallback (this.gameObject, "OnBtnHelp");

			gameObject.SetActive (false);
		}
		
		public override void FadeIn() {
			// The input layer is raised before it is assigned to this panel's controls; FadeOut
			// lowers it again after the base fade.
			InputModule.LayerUp ();
			TelteLor.UI.BaseControl.SetInputLayer ( transform, InputModule.layer );
			
			base.FadeIn ();
		}
		public override void FadeOut() {
			base.FadeOut ();
			InputModule.LayerDown ();
		}
		

		void OnFadeEnd(bool is_fade_out) {
			if (is_fade_out) {
				gameObject.SetActive(false);
			}
		}

		public void Show() {
			if( !gameObject.activeSelf ) {
				FadeIn ();
				BgManager.HideMainHud_Bottom ();
				
				gameObject.SetActive (true);
			}
			bucket_list.Setup ();
			reward_list.Setup ();
			RivalNpcSpeech.instance.StartMainSpeech ();
		}
		
		public void Hide() {
			if (gameObject.activeSelf && !IsFadingOut ()) {
				FadeOut ();
				BgManager.ShowMainHud_Bottom ();
				BgManager.instance.EndPvp();
			}
		}

		void OnBtnClose( ButtonControl b ) {
			// Stopping first clears the main-UI flag, which StartChat would otherwise see and
			// refuse to start.
			RivalNpcSpeech.instance.StopAllSpeech ();
			RivalNpcSpeech.instance.StartChat ();
			Hide ();
		}

		void OnBtnHelp( ButtonControl b ) {
			GarriNex.MainUI.UI_ContentsGuide.instance.ShowDirectGuide(4,7,1,0);
		}

		void OnDetailViewSelected( UI_Rival_RewardList_Item selected ) {
			popup_reward_detail.Show (selected);
		}

		public void SetSponsorMessage( string message ) {
			bucket_list.PushSponsorMessage (message);
		}

		public void CancelEnterMapStep1( JsonDic result ) {
			if( UI_Stage_Deck_Select.instance.gameObject.activeSelf && !UI_Stage_Deck_Select.instance.IsFadingOut() )
				UI_Stage_Deck_Select.instance.Hide();

			// For this result code, the bucket data is reloaded, the chat speech rounds restart
			// and a notice is shown; any other code gets the common error popup.
			if( result.GetString("result") == "SERR_MERCENARY_NEED_TO_RELOAD" ) {
				bucket_list.LoadBucketData(true);
				RivalNpcSpeech.instance.Reset();
				UI_Popup_Warning_Notice.instance.PushNotice( MultiLangTable.GetString ( "SERR_MERCENARY_NEED_TO_RELOAD" ) );
			} else {
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
			}
		}
	}
}
