/*
 * Shows a popup for one reward row: the level condition, the grade icon with its colored grade
 * name, and the group's rewards placed in item_slots by reward_index. Show fades the panel in only
 * when it is hidden, but refills it on every call. FadeIn raises the input layer, FadeOut lowers
 * it, and OnFadeEnd deactivates the panel after fading out.
 */
using System.Collections.Generic;
using UnityEngine;
using TelteLor; 
using TelteLor.UI;
using TelteLor.Scene;

using GarriNex.SandBox;



namespace GarriNex.MainUI
{

public class UI_Rival_RewardDetail : PopupPanel {

		
	[System.Serializable]
	public class RewardSlot {
		public Transform	root;
		public MeshSprite	icon;
		public TextLabel	reward_desc;
		
		public void Setup( RefMercenaryRewardGroupClient.RefMercenaryRewardGroupClient_Record reward_info ) {
			
			// The icon is loaded by the string RefGameText.GetDesc returns for reward_info, and
			// the label uses its name text.
			icon.SetTexture( RefGameText.GetDesc( reward_info.reward_info ), AssetType.Global );
			reward_desc.SetText( RefGameText.GetName( reward_info.reward_info ) );
		}
		public void SetActive( bool act ) { root.gameObject.SetActive(act); }
	}
		
	public TextLabel			sub_title_condition;
	public RewardSlot			reward_target;
	public RewardSlot[]			item_slots;
			
	public override void Awake() {
		base.Awake();
				
			
		synced_back_button.SetCallback( gameObject, "OnBtnClose" );
	}
	public override void FadeIn() {
		InputModule.LayerUp();
		// The layer is raised first so the popup's controls join the new top layer and panels
		// below stop taking input.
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

	void Setup( UI_Rival_RewardList_Item selItem ) {
		
		sub_title_condition.SetText( MultiLangTable.GetString( "MERCENARY_REWARD_CONDITION", selItem.BaseLevel ) );
		reward_target.icon.SetTexture( selItem.item_icon.texture );
		reward_target.reward_desc.SetText( RewardGradeText.GetGradeString(selItem.GradeIndex+1) );
		// GradeIndex is zero-based, so one is added to compare with GRADE, and grades without a
		// case stay white.
		switch( selItem.GradeIndex+1 ) {
		default: reward_target.reward_desc.SetColor( Color.white ); break;
		case (int)RefMercenaryReward.GRADE.ADVANCED: reward_target.reward_desc.SetColor( new Color( 0.03f, 0.47f, 1.0f ) ); break;
		case (int)RefMercenaryReward.GRADE.MASTER: reward_target.reward_desc.SetColor( new Color( 0.96f, 0.86f, 0.03f ) ); break;
		case (int)RefMercenaryReward.GRADE.ELITE: reward_target.reward_desc.SetColor( new Color( 0.99f, 0.27f, 0.02f ) ); break;
		}

		LinkedList<RefMercenaryRewardGroupClient.RefMercenaryRewardGroupClient_Record> reward_info_list = RefMercenaryRewardGroupClient.GetInstance().Get( selItem.GroupID );

		// All slots are hidden first so a previous row's rewards do not linger, and a null or
		// empty group leaves them all hidden.
		for( int i=0; i<item_slots.Length; ++i ) {
			item_slots[i].SetActive( false );
		}
			
		if( reward_info_list != null && reward_info_list.Count > 0 ) {
			foreach( var itr in reward_info_list ) {
				// reward_index is one-based, so index 1 fills slot 0.
				item_slots[itr.reward_index-1].SetActive( true );
				item_slots[itr.reward_index-1].Setup( itr );
			}
		}
	}
	public void Show(UI_Rival_RewardList_Item selItem) {
		if( !gameObject.activeSelf && !IsFadingIn() ) {
			gameObject.SetActive( true );
			FadeIn();
		}
		
		Setup(selItem);
	}
	
	public void Hide() {
		if( gameObject.activeSelf && !IsFadingOut() ) {
			FadeOut();
		}
	}
	
	void OnBtnClose( ButtonControl b ) {	
		Hide();
	}	
}
} // end namespace
