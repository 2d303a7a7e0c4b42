/*
 * A single selectable slot that shows either an active skill or a guardian. Setup fills the icon,
 * level, cost, enchant and star widgets for one of the two, and Init returns the slot to the empty
 * board texture. The selection marker is just the active state of img_select. Press feedback
 * shrinks the slot to 95% of the scale captured in Awake and restores it on release. The cancel
 * button, when wired, calls OnBtnCancel, which empties the slot. The slot counts as filled while
 * either the skill or the guardian reference is set.
 */
using UnityEngine;
using AssetBundle_Manager = TelteLor.Scene.AssetBundleManager;


namespace GarriNex.MainUI {
	public class UI_Select_Skill_Item : MonoBehaviour {
		public Collider		col;

		public TelteLor.UI.MeshSprite		board;
		public TelteLor.UI.MeshSprite		glass;
		public TelteLor.UI.MeshSprite		icon;
		public TelteLor.UI.MeshSprite		img_select;
		public TelteLor.UI.MeshSprite		type_frame;
		public TelteLor.UI.MeshSpriteArray	icon_star;
		public TelteLor.UI.MeshSprite		icon_single_star;
		public Texture						tex_empty;

		public TelteLor.UI.TextLabel	level;
		public TelteLor.UI.TextLabel	cost;
		public TelteLor.UI.TextLabel	enchanted_level;
		
		public TelteLor.UI.ButtonControl	btn_cancel;

		/// <summary>
		/// Scale captured once in Awake. OnDown and OnUp both work from it, so repeated presses
		/// never compound the shrink.
		/// </summary>
		Vector3					or_scale;
		A.skill_active_data		pc_skill;
		A.Guardian			guardian;

		public A.skill_active_data	GetSkillActive() { return this.pc_skill; }
		public A.Guardian GetGuardian() { return this.guardian; }


		void Awake() {
			this.or_scale	= this.transform.localScale;

			// The handler is named by string, so OnBtnCancel must keep this exact name and its
			// ButtonControl parameter.
			if( this.btn_cancel != null )
				this.btn_cancel.SetCallback( this.gameObject, "OnBtnCancel" );

		}

		void Start() {
		}

		void Update() {
		}

		/// <summary>
		/// Fills the slot for an active skill. With a null skill the icon and glass still show, but
		/// the icon texture is left as it was. The level label reads ps.skill_level, so ps must be
		/// non-null whenever level is wired. Cost and enchant labels are hidden because only
		/// guardians use them.
		/// </summary>
		public void Setup( A.skill_active_data ps ) {
			this.icon.gameObject.SetActive( true );
			this.pc_skill	= ps;
			if( this.glass != null )
				this.glass.gameObject.SetActive( true );

			if( this.pc_skill != null ) {
				this.icon.SetTexture( this.pc_skill.Texture, TelteLor.Scene.AssetType.Resources );
			}

			if( this.img_select != null )
				this.img_select.gameObject.SetActive( false );

			if( this.cost != null )
				this.cost.gameObject.SetActive( false );

			if( this.level != null )
			{
				this.level.gameObject.SetActive( true );
				// For example, skill_level 3 shows "Lv.3".
				this.level.SetText( string.Format( "Lv.{0}", ps.skill_level ) );
			}

			if( this.enchanted_level != null )
				this.enchanted_level.gameObject.SetActive( false );
		}

		/// <summary>
		/// Fills the slot for a guardian. icon, type_frame and img_select are used without null
		/// checks, so they must be wired. With a null guardian the textures and stars are left
		/// untouched. Cost and enchant_grade are still read from g whenever those labels exist, so
		/// g must be non-null in that case.
		/// </summary>
		public void Setup( A.Guardian g ) {
			this.icon.gameObject.SetActive( true );
			this.type_frame.gameObject.SetActive( true );
			this.guardian	= g;
			if( this.glass != null )
				this.glass.gameObject.SetActive( true );

			if( this.guardian != null ) {
				this.board.SetTexture( A.Guardian.GetBoardTexture( AssetBundle_Manager.GuardianIconForm.Normal ), TelteLor.Scene.AssetType.Resources );
            	this.icon.SetTexture( guardian.icon_small_texture, TelteLor.Scene.AssetType.Resources );
				this.type_frame.SetTexture( A.Guardian.GetTexture_TypeFrame(g.grade), TelteLor.Scene.AssetType.Resources );

                // A single star sprite repeated star_level times takes precedence. The star array
                // is used only when no single-star sprite is wired.
                if ( this.icon_single_star != null )
				{
					this.icon_single_star.gameObject.SetActive( true );
					this.icon_single_star.SetRepeatCount( g.star_level );
				}
				else
					this.icon_star.Setup( g.star_level );
			}
			

			this.img_select.gameObject.SetActive( false );

			// Guardians show their level through the localized format rather than the "Lv." string
			// used for skills.
			this.ShowGuardianLevel( true );

			if( this.cost != null )
			{
				this.cost.gameObject.SetActive( true );
				this.cost.SetText( string.Format( "cost {0}", g.cost ) );
			}

			if( this.enchanted_level != null )
			{
				// The enchant badge shows only for a positive grade: grade 2 reads "+2", and grade
				// 0 hides it.
				if( g.enchant_grade > 0 )
				{
					this.enchanted_level.gameObject.SetActive( true );
					this.enchanted_level.SetText( string.Format( "+{0}", g.enchant_grade ) );
				}
				else
					this.enchanted_level.gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// Pressed feedback. A scale of 1.0 becomes 0.95, and the touch sound plays.
		/// </summary>
		public void OnDown() {
			this.transform.localScale	= this.or_scale * 0.95f;

				TelteLor.Audio.SoundEffectModule.PlayFromResources( "audio_common/battle@skill_button_touch" );
		}

		/// <summary>
		/// The Awake scale is restored before any early return, so the slot never stays shrunk.
		/// Reading UI_SkillBox.instance creates the box if it doesn't exist yet. The rest runs only
		/// in enchant mode, only for a filled skill slot, and only when the release lands on this
		/// slot's own collider.
		/// </summary>
		public void OnUp() {
			this.transform.localScale	= this.or_scale;

			if( UI_SkillBox.instance.IsEnchantMode() == false )
				return;

			//빈 슬롯은 무시
			if( this.pc_skill == null )
				return;

			TelteLor.TouchData this_touch	= TelteLor.InputModule.SingleTouchUp();
			if( this_touch == null )
				return;

			Collider	hit_collider	= TelteLor.InputModule.HitCollider( this_touch.pos );
			if( hit_collider == null || hit_collider != this.col )
				return;
		}

		public void OnSelected() {
			this.img_select.gameObject.SetActive( true );
		}

		/// <summary>
		/// Selection state lives only in img_select's active flag, which OnSelected, OnDeselected,
		/// both Setups and Init all write.
		/// </summary>
		public bool	IsSelected()	{
			return this.img_select.gameObject.activeSelf;
		}

		public void OnDeselected() {
			this.img_select.gameObject.SetActive( false );
		}

		/// <summary>
		/// Drops both data references so IsValidSlot turns false, hides every widget, and swaps
		/// tex_empty onto the board before calling Invalidate. The level label is hidden twice
		/// here, which has no extra effect.
		/// </summary>
		public void Init() {
			this.pc_skill = null;
			this.guardian = null;
			this.icon.gameObject.SetActive( false );

			if( this.icon_star != null )
				this.icon_star.ClearList();

			if( this.icon_single_star != null )
			{
				this.icon_single_star.gameObject.SetActive( false );
			}

			this.img_select.gameObject.SetActive( false );
			if( this.type_frame != null )
				this.type_frame.gameObject.SetActive( false );

			if( this.level != null )
				this.level.gameObject.SetActive( false );
			if( this.cost != null )
				this.cost.gameObject.SetActive( false );
			
			if(this.btn_cancel != null)
				this.btn_cancel.gameObject.SetActive( false );

			this.board.SetTexture( this.tex_empty );
			this.board.Invalidate();

			if( this.level != null )
				this.level.gameObject.SetActive( false );

			if( this.enchanted_level != null )
				this.enchanted_level.gameObject.SetActive( false );
		}

		/// <summary>
		/// Setup with a null argument leaves both references null, so the slot stays invalid.
		/// </summary>
		public bool		IsValidSlot() {
			if( this.pc_skill == null && this.guardian == null )
				return false;

			return true;
		}
		
		public void OnBtnCancel(TelteLor.UI.ButtonControl b) {
			this.Init();
		}

		/// <summary>
		/// Shows the localized level only when asked and a guardian is set. Otherwise it hides the
		/// label, which also hides a level written by the skill Setup.
		/// </summary>
		public void ShowGuardianLevel( bool b ) {
			if( this.level != null )
			{
				if( b && this.guardian != null )
				{
					this.level.SetText( TelteLor.UI.MultiLangTable.GetString( "GUARDIAN_DESC_ICON_LEVEL",this.guardian.level.ToString() ) );
					this.level.gameObject.SetActive( true );
				}
				else
					this.level.gameObject.SetActive( false );
			}

		}

	}
}
