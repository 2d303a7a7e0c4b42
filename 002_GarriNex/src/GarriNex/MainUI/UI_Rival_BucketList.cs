/*
 * Shows the player's rival opponents with a countdown to the next reset and a sponsor speech
 * bubble. Setup fills the header, then _LoadBucketData either keeps the cached opponents or
 * requests new ones, and RefreshBucketList turns each opponent into a pooled row. Update ticks the
 * countdown once a second through BuildRemainTime, which starts a forced reload once the deadline
 * passes.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using TelteLor.Scene;

using GarriNex.Popup;
using GarriNex.SandBox;
using GD_ACCOUNT = A.PlayerCharacter;


namespace GarriNex.MainUI {

public class UI_Rival_BucketList : ScrollBoardControl { // 내부적으로 참조되는 항목의 Owner는 UI_Rival_BucketList 가 되기 때문에 Item 관련 기능을 미리 오버라이딩 한다


	public MeshSprite	pc_icon;
	public TextLabel	pc_level;
	public TextLabel	pc_name;

	public MeshSprite	sponsor_icon;
	public TextLabel	sponsor_level;
	public TextLabel	sponsor_name;
	public Animation	sponsor_speech_ani;
	public Transform	sponsor_message_root;
	public TextLabel	sponsor_message;

	public TextLabel	txt_remain_time;
	/// <summary>
	/// Time.time at which the countdown text is next rebuilt, where 0 pauses it. A load sets it to
	/// 0, a successful load sets it to now, and each rebuild pushes it one second ahead.
	/// </summary>
	float				next_update_remain_time = 0.0f;

	public UI_Rival_BucketList_Item	item_source;
	public UI_Rival_BucketList_Desc desc;
	public Transform	loading;
	
	
	float	sponsor_msg_start_delay	= 0.0f;
	float	sponsor_msg_cycle_delay	= 0.0f;

	float	next_update_time = 0.0f;
	
	public override void Awake() {
		base.Awake();
		
		item_source.gameObject.SetActive( false );
		
		next_update_remain_time = 0.0f;
	}


	void BuildRemainTime() {

		GD_MERCENARY_INFO merc_info = HanoiPhase.instance.GetGameData().GetMercenaryInfo();

		// The deadline is the last bucket update plus the offset in minutes. For example, an
		// update at 10:00 with offset 60 and server time 10:59:30 leaves 30 seconds.
		DateTime last_time = merc_info.UpdateTime.GetValue().AddMinutes( GD_MERCENARY_INFO.NextUpdateTimeOffset_InMine() );

		TimeSpan remainTS = last_time - HanoiPhase.instance.ServerTime;

		double remain_sec = remainTS.TotalSeconds;
		// Once the deadline has passed, the label shows zero and a forced reload starts, so the
		// countdown stays paused until that load succeeds.
		if( remain_sec < 0 ) {
			next_update_time = 0.0f;
			remainTS = TimeSpan.Zero;

			LoadBucketData( true );
		}
		else {
			next_update_remain_time = Time.time + 1.0f;
		}
		
		txt_remain_time.SetText( MultiLangTable.GetString("RIVAL_RESET_DESC", UtilParser.GetFormattedWaitTime(remainTS)) );
	}

	public override void Update() {
		base.Update();
		
		ProcessSopnsorMessage();

		// Ticks only while this list owns the current input layer and the rival screen is shown
		// and not fading out, so a raised layer, as during loading, freezes the countdown.
		if( InputModule.layer == input_layer && UI_Rival.instance.gameObject.activeSelf && !UI_Rival.instance.IsFadingOut()
			&& next_update_remain_time != 0 && next_update_remain_time < Time.time) {
				
			BuildRemainTime();
		}
		
	}
	
	
	UI_Rival_BucketList_Item MakeNewItem() {
		// Rows are pooled clones of the inactive template, activated and parented under
		// scroll_root. Owner is set so a row can hide the shared description panel through this
		// list.
		Transform tr = Pool.Spawn( item_source.transform);
		tr.gameObject.SetActive( true );
		ChildAttachData.AttachToParent( scroll_root, tr );
		
		UI_Rival_BucketList_Item item = tr.GetComponent<UI_Rival_BucketList_Item>();
		item.owner = this;

		return item;
	}

	public override void DeleteItem( ScrollBoardItem item ) {
		Pool.Despawn( item.transform );
	}
	
	public override void RemoveAllItems() {					
		// The template and the shared description panel, which OnSelected may have parented under
		// a row, go through HideItem before the base class clears the rows.
		HideItem( item_source.transform );
		HideItem( desc.transform );

		base.RemoveAllItems();
	}
	
	protected override void OnSelChanged( ScrollBoardItem new_item ) {
		UI_Rival_BucketList_Item item = (UI_Rival_BucketList_Item)new_item;

		// A completed row is never selected; clicking it acts like clicking the selected row
		// again.
		if( item.Completed ) {
			OnSameSelClicked();
			return;
		}
		
		base.OnSelChanged( new_item );
		
		force_scroll_to_item = new_item;
		force_scroll_to_top = true;
	}
	
	protected override void OnSameSelClicked() {
		if( selected_item != null) {
			selected_item.OnDeselected();
			selected_item = null;
		}
		
		force_scroll_to_item = null;
		force_scroll_to_top = true;
	}
	

	


	public Coroutine LoadBucketData( bool force ) {
		return StartCoroutine( _LoadBucketData(force) );
	}
	
	IEnumerator _LoadBucketData( bool force ) {
        next_update_remain_time = 0.0f;

		// Raising the layer blocks input to everything below while loading, and it is lowered
		// again before the result is checked.
		InputModule.LayerUp();
		loading.gameObject.SetActive( true );
        GD_MERCENARY_INFO merc_info = HanoiPhase.instance.GetGameData().GetMercenaryInfo();

		JsonDic result = new JsonDic();
		
		DateTime last_time = merc_info.UpdateTime.GetValue().AddMinutes( GD_MERCENARY_INFO.NextUpdateTimeOffset_InMine() );
		DateTime curr_time = HanoiPhase.instance.ServerTime;
		
		// Without force, cached opponents are kept until the deadline. A forced call always
		// requests, but resets the sponsor speech only when the deadline has actually passed.
		if( !force && last_time > curr_time) {
			result.Add("result", "ok");
		}
		else {
			if( last_time <= curr_time )
				RivalNpcSpeech.instance.Reset();

			yield return HanoiPhase.instance.SendReq<GA_MERCENARY_OPPONENTS.Response>( new GA_MERCENARY_OPPONENTS.Request(), result );
		}

		
		InputModule.LayerDown();
		loading.gameObject.SetActive(false);
	
		string ret = result.GetString("result");
		// Any result other than ok, including a missing one, shows an error popup and leaves the
		// countdown paused.
		if( ret != "ok" ) {
			UI_Popup.Spawn_CommonSendReqError( ret );
			yield break;
		}
		
		next_update_remain_time = Time.time;
		
		RefreshBucketList();

	}

	public void RefreshBucketList() {
		HideItem( item_source.transform );
		HideItem( desc.transform );

		RemoveAllItems();		
		
		GD_MERCENARY_INFO merc_info = HanoiPhase.instance.GetGameData().GetMercenaryInfo();
		MercenaryOpponent[] rets = merc_info.GetMercenaryBucket();
		
		List<UI_Rival_BucketList_Item> items = new List<UI_Rival_BucketList_Item>();
		
		foreach( var itr in rets ) {
			UI_Rival_BucketList_Item item = MakeNewItem();
			
			item.Setup( itr );
			items.Add( item );
		}
		
		this.items = items.ToArray();
		PostBuildItemList();
	}


	public void Setup() {
		SetupOwnerInfo();

		if( sponsor_speech_ani != null )
			sponsor_speech_ani.gameObject.SampleAnimation( sponsor_speech_ani.clip, 0 );

		LoadBucketData(false);
	}
	
	void SetupOwnerInfo() {
		GD_ACCOUNT AttackResult = HanoiPhase.instance.AccountData;
		
		// The class icon table lives on the row template, and Class is one-based, so class 1 uses
		// element 0.
		pc_icon.SetTexture( item_source.char_icons[AttackResult.Class-1]);
		pc_level.SetText( string.Format("Lv. {0}", AttackResult.Level ) );
		pc_name.SetText( AttackResult.NickName );

		sponsor_message_root.gameObject.SetActive( false );

		sponsor_icon.SetTexture( RivalNpcSpeech.instance.GetSponsorIcon(), AssetType.Global);
		sponsor_level.SetText( " " );
		sponsor_name.SetText( RefGameText.GetName( RivalNpcSpeech.instance.sponsor_npc_id ) );
	}

	public void PushSponsorMessage( string message) {
		if( string.IsNullOrEmpty(message) ) {
			return;
		}

		sponsor_message.SetText( message );
		sponsor_message_root.gameObject.SetActive( true );

		if( sponsor_speech_ani != null ) {
			sponsor_speech_ani.Play();
		}
		// ProcessSopnsorMessage hides the bubble on the first frame after this time, so a message
		// pushed at 10.0 hides after 11.5.
		next_update_time = Time.time + 1.5f;
	}

	void ProcessSopnsorMessage() {
		
		if( sponsor_message_root.gameObject.activeSelf && next_update_time < Time.time) {
			sponsor_message_root.gameObject.SetActive( false );
		}
	}

}

} // end namespace
