/*
 * A scrolling board of skill rows built from the current character's visible active skills.
 * Check_n_Refresh runs on show and on every Update, and rebuilds only when the character object or
 * its active-skill revision changes. A rebuild despawns the old rows, spawns ceil(count /
 * row_item_count) rows from the pool and fills their slots in order. Touch-down presses the slot
 * whose collider began the touch. A click on that same collider either selects a new slot,
 * attaching the shared desc panel to its row, or clears the selection when the selected slot is
 * clicked again. Selection changes are forwarded to parent_obj unless it carries a UI_Inventory.
 */
using UnityEngine;
using System.Collections.Generic;
using GarriNex.Popup;

namespace GarriNex.MainUI {
	public class UI_Skill_Board : TelteLor.UI.ScrollBoardControl {
		public UI_Training_Skill_Row	row_source;
		public UI_Training_Skill_Desc	desc;

		public Transform effect_root;

		public GameObject				parent_obj;
		public int		row_item_count = 5;

		/// <summary>
		/// selected_skill_item and selected_row always change together. down_item is the slot
		/// currently shown pressed.
		/// </summary>
		protected UI_Training_Skill_Item	selected_skill_item;
		protected UI_Training_Skill_Row		selected_row;
		protected UI_Training_Skill_Item	down_item;

		A.PlayerCharacter					cur_character;
		A.skill_active						cur_active;		// 캐릭터가 가진 캐릭터 데이터
		/// <summary>
		/// Revision of cur_active the rows were last built from. -1 forces a rebuild.
		/// </summary>
		int									active_revision_id	= -1;
		/// <summary>
		/// Every slot of the current rows in row order, including hidden ones past the skill count.
		/// FindSkillSlot and GetNewSkillCount iterate it, so RefreshSkills must have run first.
		/// </summary>
		UI_Training_Skill_Item[]			slots;

		/// <summary>
		/// Touches outside the clipper are ignored, so rows scrolled out of view can't be pressed.
		/// Any previously pressed slot is released first, so at most one slot is shrunk at a time.
		/// Each item is cast to UI_Training_Skill_Row, so the board must hold only rows.
		/// </summary>
		protected override void	OnTouchDown() {
			if( this.items == null )
				return;

			//보드 밖이면 스킵
			if( this.clipper.IsTouchInside( this.first_touch ) == false )
				return;

			//이전에 누른거 있으면 up 해주기
			if( this.down_item != null ) {
				this.down_item.OnUp();
				this.down_item	= null;
			}

			//붙은 아이템 찾기
			for( int i=0 ; i<this.items.Length ; ++i ) {
				UI_Training_Skill_Row	row	= this.items[ i ] as UI_Training_Skill_Row;
				for( int j=0 ; j<row.slots.Length ; ++j ) {
					UI_Training_Skill_Item	skill_slot	= row.slots[ j ];
					// Matches on col_start, the collider the touch began on, not the current touch
					// position.
					if( skill_slot.col == this.col_start ) {
						skill_slot.OnDown();
						this.down_item	= skill_slot;
						break;
					}
				}

				// The inner break only leaves the slot loop; this one ends the scan over rows.
				if( this.down_item != null )
					break;
			}
		}

		/// <summary>
		/// Releasing restores the pressed slot's scale before forgetting it.
		/// </summary>
		protected override void	OnTouchUp() {
			if( this.down_item != null ) {
				this.down_item.OnUp();
				this.down_item	= null;
			}
		}

		/// <summary>
		/// A click counts only when the release hits the same collider the touch started on, so a
		/// drag from one slot to another selects nothing.
		/// </summary>
		protected override void Process_ItemClick( TelteLor.TouchData touch ) {
			if( this.items == null )
				return;

			if( this.clipper.IsTouchInside( touch ) == false )
				return;

			//붙은 아이템 찾기
			Collider	hit_collider	= TelteLor.InputModule.HitCollider( touch.pos );
			if( this.col_start == null || hit_collider != this.col_start )
				return;

			UI_Training_Skill_Item	skill_slot	= null;
			for( int i=0 ; i<this.items.Length ; ++i ) {
				UI_Training_Skill_Row	row	= this.items[ i ] as UI_Training_Skill_Row;
				for( int j=0 ; j<row.slots.Length ; ++j ) {
					if( row.slots[ j ].col == hit_collider ) {
						skill_slot	= row.slots[ j ];
						break;
					}
				}

				if( skill_slot != null )
					break;
			}

			// A different slot changes the selection; clicking the selected slot again clears it.
			if( skill_slot != null ) {
				if( skill_slot != this.selected_skill_item ) {
					this.OnSlotSelChanged( skill_slot );
				} else {
					this.OnSameSlotSelClicked();
				}
			}
		}

		/// <summary>
		/// Rows are pooled copies of row_source, activated, parented under scroll_root and given
		/// this board as owner. Subclasses may supply their own rows.
		/// </summary>
		protected virtual UI_Training_Skill_Row	MakeNewRow() {
			GameObject	row_obj		= TelteLor.Scene.Pool.Spawn( this.row_source.transform ).gameObject;
			row_obj.gameObject.SetActive( true );
			TelteLor.Scene.ChildAttachData.AttachToParent( this.scroll_root, row_obj );
			UI_Training_Skill_Row	new_row	= row_obj.GetComponent< UI_Training_Skill_Row >();
			new_row.owner	= this;
			return new_row;
		}

		/// <summary>
		/// Order matters. The old slot is deselected and desc is detached and hidden before the new
		/// slot is marked, so desc hangs under one row at a time. The two force_scroll flags scroll
		/// the new row to the top of the window. The clipper is applied to scroll_root again after
		/// desc is attached there.
		/// </summary>
		public virtual void OnSlotSelChanged( UI_Training_Skill_Item new_slot ) {
			if( this.selected_skill_item != null ) {
				this.selected_skill_item.OnDeselected();
			}
			if( this.selected_row != null )
				this.selected_row.DetachDesc();
			if( this.desc != null )
				this.HideItem( this.desc.transform );					// 스킬창 숨김

			//현재 슬롯 선택
			new_slot.OnSelected();
			this.selected_skill_item	= new_slot;
			this.selected_item			= this.selected_row			= new_slot.owner;
			this.force_scroll_to_item	= this.selected_row;
			this.force_scroll_to_top	= true;							// 선택한 아이템이 윈도우 상단으로 스크롤 되도록 함


			this.desc.Setup( new_slot );
			this.selected_row.AttachDesc( this.desc );					// 위치 설정

			// Setting the faded-out state first makes the fade replay from hidden every time a
			// slot is picked.
			this.desc.SetFadeOut();
			this.desc.FadeIn();

			TelteLor.UI.Clipper.Setup_R( this.scroll_root.gameObject, this.clipper );		// Board 영역 셋업

			//Send message
			if( this.parent_obj != null ) {
				if( this.parent_obj.GetComponent< UI_Inventory >() == null)
					this.parent_obj.SendMessage( "OnSelectedSkillSlot", new_slot );
			}
		}

		//선택된 아이템 없음
		public virtual void OnSameSlotSelClicked() {
			// Does nothing when nothing is selected, which lets UI_SkillBox.Show call it on every
			// open.
			if( this.selected_skill_item != null ) {
				this.HideItem( this.desc.transform );
				this.selected_row.DetachDesc();
				this.selected_skill_item.OnDeselected();
				this.selected_skill_item	= null;
				this.selected_item			= this.selected_row	= null;

				//Send message
				if( this.parent_obj != null ) {
					if( this.parent_obj.GetComponent< UI_Inventory >() == null)
						this.parent_obj.SendMessage( "OnSameSlotSelClicked" );
				}
			}
		}

		/// <summary>
		/// Despawned rows go back to the pool and may be reused by the next build, so every
		/// reference into them is cleared. PostBuildItemList runs only when rows existed.
		/// </summary>
		public override void RemoveAllItems() {
			if( this.items != null ) {
				foreach( var item in this.items )
					TelteLor.Scene.Pool.Despawn( item.transform );

				this.items	= null;
				this.PostBuildItemList();
			}
			this.selected_row			= null;
			this.selected_skill_item	= null;
			this.down_item				= null;
		}

		public virtual void OnShow() {
			//처음 할당 슬롯 상태 체크
			if( this.scroll_root != null ) {
				if( this.clipper != null )
					TelteLor.UI.Clipper.Setup_R( this.scroll_root.gameObject, this.clipper );
			}

			this.Check_n_Refresh();
		}

		public override void Update() {
			base.Update();
			this.Check_n_Refresh();
		}

		/// <summary>
		/// Returns while no character data is loaded. A new character object reloads cur_active and
		/// resets the revision so this same call rebuilds. Otherwise a rebuild happens only when
		/// the revision differs, for example built at 7 and now 8.
		/// </summary>
		public virtual void Check_n_Refresh() {
			if( MainControl.instance.GetCharModel() == null || MainControl.instance.GetCharModel().char_data == null )
				return;

			//데이터가 바뀌었으면
			if( this.cur_character != MainControl.instance.GetCharModel().char_data ) {
				this.cur_character		= MainControl.instance.GetCharModel().char_data;
				this.cur_active			= this.cur_character.active_skills;
				this.active_revision_id	= -1;
			}

			if( this.active_revision_id != this.cur_active.revision ) {
				this.active_revision_id	= this.cur_active.revision;
				this.RefreshSkills();
			}
		}

		/// <summary>
		/// The rebuild happens on the next Check_n_Refresh, which at the latest is the next Update.
		/// </summary>
		public void ResetRevision() {
			this.active_revision_id	= -1;
		}

		public void RefreshSkills() {
			// The row template and the shared desc panel are hidden before the rebuild; desc
			// reappears only on the next selection.
			this.HideItem( new Component[]{ this.row_source, this.desc } );

			//먼저 비운다 강제로 비운다.
			this.RemoveAllItems();

			//생성할 아이템 만들기
			var rows	= new List< UI_Training_Skill_Row >();
			var sslots	= new List< UI_Training_Skill_Item >();

			var sas = this.cur_character.active_skills.GetVisibleSkillList(false);

			//row, cell 생성
			int cnt_row	= Mathf.CeilToInt( (float)sas.Length / (float)this.row_item_count );
			for( int i=0 ; i<cnt_row ; ++i ) {
				var		row		= this.MakeNewRow();
				sslots.AddRange( row.slots );
				rows.Add( row );
			}

			//현재 상태에 맞는 내용으로 슬롯을 채운다.
			this.slots	= sslots.ToArray();
			// Slots fill in order. With 12 skills and 15 slots, slots 12 to 14 are deactivated.
			for( int i=0 ; i<this.slots.Length ; ++i ) {
				if( i < sas.Length )
					this.slots[ i ].Setup( sas[ i ] );
				else
					this.slots[ i ].gameObject.SetActive( false );
			}

			this.items	= rows.ToArray();
			this.PostBuildItemList();
		}

		public void ConfirmActiveSkills() {
			var		play_data		= MainControl.instance.GetCharModel();
			if( play_data == null )
				return;

			var		cur_character	= play_data.char_data;
			if( cur_character == null )
				return;
		}

		public void SetResult( int ref_skill_id ) {
			UI_Training_Skill_Item		item	= UI_Training.instance.skill.FindSkillSlot( ref_skill_id );
			UI_Training.instance.result.SetSkillResult( item );
		}

		public void StartTraningAnimation(bool bStart)
		{
			if((byte)DESIGN.TEAM.SORCERESS == this.cur_character.character_type)
			{
				if(null != effect_root)
				{
					var coroutine = Effect.Effect_BasicParam.Spawn("ui_sorceress_hit", TelteLor.Scene.AssetType.Prefabs, this.effect_root,effect_root);
				}
			}

			BgManager.instance.StartTrainingCharacter(this.cur_character.character_type, bStart);
		}

		public void StartTraningIdleAnimation( bool bStart )
		{
			BgManager.instance.StartTrainingCharacterIdle( this.cur_character.character_type, bStart );
		}

		/// <summary>
		/// Returns the first slot holding a skill with this ref_id, or null.
		/// </summary>
		public UI_Training_Skill_Item FindSkillSlot( int skill_ref_id )
		{
			foreach( UI_Training_Skill_Item slot in slots )
			{
				if( slot.GetSkillActive() != null && slot.GetSkillActive().ref_id == skill_ref_id )
					return slot;
			}
			return null;
		}

		public UI_Training_Skill_Item GetSelectedSkillSlot()
		{
			return this.selected_skill_item;
		}

		/// <summary>
		/// Counts unlocked slots that hold a skill whose read flag is false.
		/// </summary>
		public int GetNewSkillCount()
		{
			int count = 0;
			foreach( UI_Training_Skill_Item slot in slots )
			{
				if( slot.IsLocked() )
					continue;
				if( slot.GetSkillActive() != null )
				{
					if( slot.GetSkillActive().read == false )
						count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Searches the passive list, not the visible list the board shows. Returns null when there
		/// is no character or no match.
		/// </summary>
		public A.skill_active_data GetSkillActive(int skill_id)
		{
			var		play_data		= MainControl.instance.GetCharModel();
			if( play_data == null )
				return null;

			var		cur_character	= play_data.char_data;
			if( cur_character == null )
				return null;

			var		acitve_skill	= cur_character.active_skills;
			A.skill_active_data[] sas = acitve_skill.GetPassiveSkillList();



			foreach( A.skill_active_data ss in sas )
            {
                if( ss.ref_id == skill_id )
                    return ss;
            }
			return null;
		}

		public void RefreshRegisteredState()
		{
		}
	}
}
