/*
 * Builds the reward list from RefMercenaryReward's display records, one pooled row per record. A
 * row's detail button reaches SelectRewardItem by message, and SelectRewardItem passes the row on
 * by calling the method named in callaback on callback_target.
 */
using System.Collections.Generic;
using UnityEngine;
using TelteLor.UI;
using TelteLor.Scene;

using GarriNex.SandBox;



namespace GarriNex.MainUI
{
public class UI_Rival_RewardList : ScrollBoardControl { // 내부적으로 참조되는 항목의 Owner는 UI_Rival_RewardList 가 되기 때문에 Item 관련 기능을 미리 오버라이딩 한다

	public UI_Rival_RewardList_Item item_source;

	public GameObject callback_target;
	public string callaback;
	public Texture[] reward_graded_icons;
		
	public override void Awake() {
		base.Awake();
		
		item_source.gameObject.SetActive( false );
	}
	
	
	UI_Rival_RewardList_Item MakeNewItem() {
		Transform tr = Pool.Spawn( item_source.transform);
		tr.gameObject.SetActive( true );
		ChildAttachData.AttachToParent( scroll_root, tr );
		
		UI_Rival_RewardList_Item item = tr.GetComponent<UI_Rival_RewardList_Item>();
		item.owner = this;

		return item;
	}

	public override void DeleteItem( ScrollBoardItem item ) {
		Pool.Despawn( item.transform );
	}



	public void Setup() {
		RefMercenaryReward.RefMercenaryReward_Record[] refrewarddatas = RefMercenaryReward.GetInstance().GetDisplayList();

		HideItem( item_source.transform );
		RemoveAllItems();
		
		// A record's position in the list is its grade index, so reward_graded_icons needs at
		// least one icon per displayed record.
		int grade_index = 0;
		List<UI_Rival_RewardList_Item> items = new List<UI_Rival_RewardList_Item>();
		foreach( var itr in refrewarddatas ) {
			UI_Rival_RewardList_Item item = MakeNewItem();
			
			item.Setup( itr , grade_index, reward_graded_icons[grade_index] );
			items.Add( item );
			++grade_index;
		}

		this.items = items.ToArray();
		PostBuildItemList();
	}
				
	void SelectRewardItem( UI_Rival_RewardList_Item selItem ) {
		// With no callback_target, the click is dropped.
		if( callback_target != null ) {
			callback_target.SendMessage( callaback, selItem );
		}
	}
}
} // end namespace
