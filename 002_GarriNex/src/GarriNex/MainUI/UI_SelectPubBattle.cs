/*
 * Lets the player choose between the rival and PvP modes. The popup is created on first use of
 * instance from a Resources prefab and attached to the camera, and InitSingleton wires the
 * buttons, zeroes the badges and deactivates it until Show. Show either jumps once to a pending
 * redirect target or fades the picker in, and every Update copies the remaining counts from
 * UI_MoveToPvP into the badges. Each mode button checks tutorial progress and pushes an unlock
 * notice while the mode is locked.
 */
using TelteLor;
using TelteLor.UI;
using UnityEngine;
using GarriNex.Popup;
using GarriNex.SandBox;
using UI_PvP2 = GarriNex.MainUI.UI_PvP;
using UI_PvP3 = GarriNex.MainUI.UI_PvP;



namespace GarriNex.MainUI {
public class UI_SelectPubBattle : PopupPanel
{
	public const int	Redirect_non		= 0;
	public const int	Redirect_Pvp		= 1;
	public const int	Redirect_Mercenary	= 2;

	static UI_SelectPubBattle _instance;
	public static UI_SelectPubBattle instance {
		get {
			if( _instance == null ) {
				// The prefab is loaded again whenever _instance is null, for example on first
				// access.
				GameObject res = Instantiate( Resources.Load( "ui/UI_SelectPubBattle", typeof(GameObject) ) ) as GameObject;
				_instance = res.GetComponent<UI_SelectPubBattle>();
				
				if( _instance != null ) {				
					MainUI_AttachData.AttachToCamera( _instance );
					// Activated here, then deactivated again by InitSingleton until Show.
					res.SetActive(true);
					_instance.SendMessage( "InitSingleton" );
				}
			}
			
			return _instance;
		}
	}


	public TextLabel	txt_rival_notice_count;
	public TextLabel	txt_pvp_notice_count;

	int _pvp_remain_count = 0;
	int pvp_remain_count {
		get {
			return _pvp_remain_count;
		}
		set {
			_pvp_remain_count = value;
			// The badge is hidden at zero and otherwise shows the number, so 3 shows "3". The
			// rival badge follows the same rule.
			txt_pvp_notice_count.gameObject.SetActive( _pvp_remain_count != 0 );
			if( txt_pvp_notice_count.gameObject.activeSelf ) {
				txt_pvp_notice_count.SetText( _pvp_remain_count.ToString() );
			}
		}
	}


	int _rival_remain_count = 0;
	int rival_remain_count {
		get {
			return _rival_remain_count;
		}
		set {
			_rival_remain_count = value;
			txt_rival_notice_count.gameObject.SetActive( _rival_remain_count != 0 );
			if( txt_rival_notice_count.gameObject.activeSelf ) {
				txt_rival_notice_count.SetText( _rival_remain_count.ToString() );
			}
		}
	}


	public int redirection;
	/// <summary>
	/// Calling with no argument clears any pending redirect.
	/// </summary>
	public void SetRedirection( int pos = Redirect_non) {
		redirection = pos;
	}

	public ButtonControl btnRival;	
	public ButtonControl btnPvp;	

	void InitSingleton() {
		synced_back_button.SetCallback( gameObject, "OnBtnClose" );
		btnRival.SetCallback( gameObject, "OnBtnSelectRival" );
		btnPvp.SetCallback( gameObject, "OnBtnSelectPvp" );

		// 표기 초기화
		pvp_remain_count	= 0;
		rival_remain_count	= 0;

		gameObject.SetActive( false );	// 초기 비활성화
	}

	public override void Update() {
		base.Update();

		// 표기 동기화
		UI_MoveToPvP.instance.UpdateRemainCount();
		// The setters run only when a count differs from the value shown.
		if( pvp_remain_count != UI_MoveToPvP.instance.PvpRemainCount) {
			pvp_remain_count = UI_MoveToPvP.instance.PvpRemainCount;
		}
		if( rival_remain_count != UI_MoveToPvP.instance.RivalRemainCount) {
			rival_remain_count = UI_MoveToPvP.instance.RivalRemainCount;
		}
	}
	
	public override void FadeIn() {
		InputModule.LayerUp();
		BaseControl.SetInputLayer( transform, InputModule.layer );
		
		base.FadeIn();
	}

	public override void FadeOut() {
		base.FadeOut();
		
		InputModule.LayerDown();
	}

	void OnFadeEnd( bool is_fade_out ) {
		if( is_fade_out ) {
			gameObject.SetActive( false );
		}
	}

#region Object-Specific Function
	public void Show() {
		
		// A pending redirect opens its target screen instead of the picker and is cleared, so the
		// next Show opens the picker.
		switch( redirection ) {
		case Redirect_non:
			break;

		case Redirect_Pvp:
			// Both aliases name UI_PvP, so either branch shows the same screen.
			if( VersionConfig.IsPatchApplied( "renewal_new_pvp" ) )
				UI_PvP3.instance.Show();
			else
				UI_PvP2.instance.Show();
			redirection = Redirect_non;
			return;

		case Redirect_Mercenary:
			UI_Rival.instance.Show();
			redirection = Redirect_non;
			return;

		// Unknown values are cleared, and the picker opens.
		default:
			redirection = Redirect_non;
			break;
		}
		
		// The bottom of the main HUD stays hidden while the picker is up, and OnBtnClose shows it
		// again.
		BgManager.HideMainHud_Bottom();
		if( gameObject.activeSelf == false) {
			gameObject.SetActive( true );
			FadeIn();
		}

		// Counts are copied now so the badges are right before the first Update.
		if( pvp_remain_count != UI_MoveToPvP.instance.PvpRemainCount) {
			pvp_remain_count = UI_MoveToPvP.instance.PvpRemainCount;
		}
		if( rival_remain_count != UI_MoveToPvP.instance.RivalRemainCount) {
			rival_remain_count = UI_MoveToPvP.instance.RivalRemainCount;
		}
	}
	
	public void Hide() {
		if( gameObject.activeSelf && !IsFadingOut() ) {
			FadeOut();
		}
	}

#endregion

#region Button-Specific Function
	void OnBtnClose( ButtonControl b ) {
		Hide();
		BgManager.ShowMainHud_Bottom();
		BgManager.instance.EndPvp();
	}
	
	void OnBtnSelectRival( ButtonControl b ) {
		// Rival needs the RIVAL_BUCKETS step. The notice falls back to the INTERNAL_BUILDING
		// condition text, and nothing is shown when both are empty.
		if( !GD_TUTORIAL_STATE.instance.IsCompleted_Part2_Dungeon( GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.RIVAL_BUCKETS) ) {
			string tutorialString = UI_Tutorial.GetUnlockStageCondition( GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.RIVAL_BUCKETS );
			if( string.IsNullOrEmpty( tutorialString ) )
				tutorialString = UI_Tutorial.GetUnlockStageCondition( GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.INTERNAL_BUILDING );
			if( !string.IsNullOrEmpty( tutorialString ) ) {
				UI_Popup_Warning_Notice.instance.PushNotice( tutorialString );
			}
			return;
		}
	
		Hide();
		UI_Rival.instance.Show();
	}
	void OnBtnSelectPvp( ButtonControl b ) {
		// PvP opens when either STAGE_PVP or INTERNAL_BUILDING is completed.
		if( !GD_TUTORIAL_STATE.instance.IsCompleted_Part2_Dungeon( GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.STAGE_PVP ) && // 2대2 개념의 PVP가 언락되거나
		    !GD_TUTORIAL_STATE.instance.IsCompleted_Part2_Dungeon( GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.INTERNAL_BUILDING ) ) { // 용병시장이 열려 계약도 구분되어 있지 않으면
			string tutorialString = UI_Tutorial.GetUnlockStageCondition( GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.STAGE_PVP );
			if( string.IsNullOrEmpty( tutorialString ) ) {
				tutorialString = UI_Tutorial.GetUnlockStageCondition( GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.INTERNAL_BUILDING );
			}
			if( !string.IsNullOrEmpty( tutorialString ) ) {
				UI_Popup_Warning_Notice.instance.PushNotice( tutorialString );
			}
			return;
		}
		Hide();
		if( VersionConfig.IsPatchApplied( "renewal_new_pvp" ) )
			UI_PvP3.instance.Show();
		else
			UI_PvP2.instance.Show();
	}
#endregion
}

} // end namespace
