/*
 * A lazily created popup singleton for the skill screen. The first read of instance loads the
 * prefab, attaches it to the camera and runs InitSingleton, which hides the box and wires the
 * close and reset buttons. Show raises the input layer by one and fades in. Hide restores the
 * saved layer and fades out, and OnFadeEnd deactivates the object once the fade-out ends. Each
 * Update polls the character model and redraws the point labels and reset button only when the
 * character or the inventory revision id has changed. Enchant mode is a flag that skill slots read
 * on release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor.UI;
using GarriNex.Popup;
using GarriNex.SandBox;


namespace GarriNex.MainUI {
	public class UI_SkillBox : PopupPanel {
		public UI_Training_Skill					skill;
		public ButtonControl						btn_close;
		public ButtonControl						btn_reset;
		public ThreeDivFrame						frame_reset;
		public Transform							effect_root;

		public TextLabel							remain_point;
		public TextLabel							used_point;

		public Texture[]							btn_frame;
		public UI_Training_Confirm					traning_confirm;
		static UI_SkillBox							_instance;
		/// <summary>
		/// Saved by Show and restored by Hide, so each Hide pairs with the Show before it.
		/// </summary>
		int											prev_layer;
		bool										enchant_mode;
		long										skill_stone_uid;
		A.skill_active_data							selected_skill_active;
		A.training_dummy							training_dummy;
		A.PlayerCharacter							cur_character;
		/// <summary>
		/// Inventory revision id last drawn. -1 forces the next Check_n_Refresh to redraw.
		/// </summary>
		int											revision_id;

		UI_Select_Skill_Item						down_skill_slot;
		UI_Select_Skill_Item						cur_skill_slot;
		UI_Tutorial_Actor							tutorial_callback;

		public static UI_SkillBox instance {
			get {
				if( UI_SkillBox._instance == null ) {
					// If the clone has no UI_SkillBox component, _instance stays null and the next
					// read instantiates another copy.
					GameObject	obj	= UnityEngine.Object.Instantiate( Resources.Load( "ui/UI_SkillBox", typeof( GameObject ) ) ) as GameObject;
					UI_SkillBox._instance	= obj.GetComponent< UI_SkillBox >();
					if( UI_SkillBox._instance != null ) {
						MainUI_AttachData.AttachToCamera( UI_SkillBox._instance );
						obj.SetActive( true );
						// InitSingleton is private and reached only through this message. It
						// deactivates the object again, so the box stays hidden until Show.
						UI_SkillBox._instance.SendMessage( "InitSingleton" );
					}
				}
				return UI_SkillBox._instance;
			}
		}

		public void SetTutorialCallabck( UI_Tutorial_Actor callback ) {
			this.tutorial_callback	= callback;
		}

		public UI_Tutorial_Actor GetTutorialCallback() {
			return this.tutorial_callback;
		}

		void InitSingleton()
		{
			this.gameObject.SetActive( false );
			this.btn_close.SetCallback( this.gameObject, "OnBtnClose" );
			this.btn_reset.SetCallback( this.gameObject, "OnBtnResetPoint" );
		}

		public void Show() {
			this.gameObject.SetActive( true );
			// Forgets the revision last drawn, so the points redraw on every open.
			this.revision_id	= -1;

			// Clears any slot selected on the last visit before OnShow refreshes the board.
			this.skill.OnSameSlotSelClicked();
			this.skill.OnShow();
			this.traning_confirm.gameObject.SetActive( false );

			this.enchant_mode		= false;
			this.skill.desc.SetDescType( UI_Training_Skill_Desc.SkillDescType.Skill );
			
			UI_Chat.instance.HideChatWnd();		// 기사단 채팅창 숨기기

			this.prev_layer			= TelteLor.InputModule.layer;
			// Moves input one layer up and tags this panel's controls with it. For example, layer
			// 2 becomes 3, and Hide later puts 2 back.
			TelteLor.InputModule.layer	= prev_layer + 1;
			TelteLor.UI.BaseControl.SetInputLayer( this.transform, TelteLor.InputModule.layer );
			this.FadeIn();

			// 프로그레스바 숨김
			BgManager.HideMainHud_Bottom();
	
			ClientContents.instance.GetUIProcessTip().SetProcessTip( UIProcessTip.open_skillbox );
			this.StartCoroutine( ClientContents.instance.GetDataSyncManager().HasPlayerExistedForDuration( ClientContents.data.user_data ) );

		}

		/// <summary>
		/// Requires cur_character, which Check_n_Refresh sets before calling. Remaining points show
		/// green above zero. The reset button is enabled with the basic shader only when more than
		/// one point is used and the SkillPointReset slot is open; otherwise it is disabled and
		/// grayscaled. For example, used_point 1 stays gray even with the slot open.
		/// </summary>
		public void RefreshSkillPoints() {
			this.remain_point.SetText( this.cur_character.skill_point.ToString() );
			if( this.cur_character.skill_point > 0 )
				this.remain_point.SetColor( new Color( 0.2f, 1f, 0f ) );
			else
				this.remain_point.SetColor( new Color( 215f/255f, 205f/255f, 205f/255f ) );

			// 초기화 버튼 색처리
			if (this.cur_character.active_skills.used_point > 1)
			{
				if (A.GameSession.IsOpenMoonSlot(A.GameSession.MoonSlot.SkillPointReset))
				{
					this.btn_reset.btn_enable = true;
					this.frame_reset.SetShader(Shader.Find("DSCommon/UI/Basic"));
				}
				else
				{
					this.btn_reset.btn_enable = false;
					this.frame_reset.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
				}
			}
			else
			{
				this.btn_reset.btn_enable = false;
				this.frame_reset.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
			}

			this.used_point.SetText( this.cur_character.active_skills.used_point.ToString() );
		}

		/// <summary>
		/// Polls every frame. The revision check keeps most frames from touching the labels.
		/// </summary>
		public override void Update() {
			base.Update();
			this.Check_n_Refresh();
		}

		public UI_Training_Skill_Item	FindIndexedSkillSlot( int skill_index ) {
			return this.skill.FindIndexedSkillSlot( skill_index );
		}

		public void Hide() {
			TelteLor.InputModule.layer	= this.prev_layer;
			this.traning_confirm.gameObject.SetActive( false );

			ClientContents.instance.GetUIProcessTip().SetProcessTip( UIProcessTip.nothing );

			this.FadeOut();
		}

		/// <summary>
		/// After a fade-out the panel is deactivated. After a fade-in the scene-change back-button
		/// lock is released.
		/// </summary>
		void OnFadeEnd( bool is_fade_out ) {
			if( is_fade_out ) {
				this.gameObject.SetActive( false );
			} else {
				AlphaFader.SceneChangeBackButtonLock	= false;
			}
		}

		/// <summary>
		/// Closing also ends background training and brings back the bottom HUD that Show hid.
		/// </summary>
		void OnBtnClose( ButtonControl b ) {
			this.Hide();

			BgManager.instance.End_Training();

			// 프로그레스바 활성화
			BgManager.ShowMainHud_Bottom();
		}
		public void SetEnchantMode( bool b ) {
			this.enchant_mode	= b;
		}
		
		public bool		IsEnchantMode() {
			return this.enchant_mode;
		}

		/// <summary>
		/// Stops without action while the training dummy is enchant-locked, or while it has a
		/// nonzero enchant error and can_continue_enchant is set. Otherwise it opens the learn
		/// popup for the selected skill with the stored stone uid; with no selected skill, nothing
		/// opens.
		/// </summary>
		public IEnumerator OnBtnEnchant( ButtonControl b ) {
			if( this.training_dummy != null ) {
				if( this.training_dummy.is_enchant_lock == true || (this.training_dummy.enchant_error_type != 0 && this.training_dummy.can_continue_enchant == true ) )
					yield break;
			}

			if( this.selected_skill_active != null )
				UI_Popup_Buy.Spawn_LearnActiveSkill( 1, this.selected_skill_active, this.skill_stone_uid );
		}

		void OnBtnResetPoint( ButtonControl b ) {
			UI_Popup_ResetSkill.Spawn_ResetSkillPoint(this.cur_character.active_skills.used_point);
		}

		/// <summary>
		/// Returns silently while no character model or data exists. A different character object
		/// resets revision_id to -1, so the comparison below fails and the labels redraw. Otherwise
		/// they redraw only when the inventory revision moves: drawn at 5 and now 6, it redraws and
		/// stores 6.
		/// </summary>
		public void Check_n_Refresh() {
			var		play_data		= MainControl.instance.GetCharModel();
			if( play_data == null )
				return;

			var		cur_character	= play_data.char_data;
			if( cur_character == null )
				return;

			if( this.cur_character != cur_character ) {
				this.revision_id	= -1;
				this.cur_character	= cur_character;
			}

			if( UI_Inventory.instance.Get_UI_InventoryRevisionID() == this.revision_id )
				return;

			this.RefreshSkillPoints();
			this.revision_id	= UI_Inventory.instance.Get_UI_InventoryRevisionID();
		}

		public void Setup( A.training_dummy td ) {
			this.training_dummy	= td;
		}

		public void RefreshTrainingDummy() {
			this.Setup( this.training_dummy );
		}

		/// <summary>
		/// Sorceress characters also spawn a hit effect under effect_root when it is wired. Every
		/// character then starts the training animation with bStart.
		/// </summary>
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
	}
}
