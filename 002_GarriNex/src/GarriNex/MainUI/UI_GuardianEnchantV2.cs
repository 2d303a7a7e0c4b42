/*
 * Drives a guardian enchant popup. The target guardian sits in slot_from, up to three materials
 * (guardians or stone items) fill the material slots, and slot_to previews the target as it would
 * be after enchanting. Adding a material through AddMaterial, or removing one by a touch seen in
 * Update, re-runs ResetTarget, BuildCost and RefreshButtonState so the preview, gold cost and
 * button stay in step. Setup must run before materials are added, because those paths read
 * slot_from.guardian. OnBtnEnchant checks the target, sends the request, then plays the slide,
 * absorb and exp-gauge effects before restoring the preview or closing.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using TelteLor;
using TelteLor.UI;
using GarriNex.Popup;

using GuardianDataInfo = A.Guardian;
using GuardianItemDataInfo = A.GameItem;
using GarriNexEvent = GarriNex.Field.GarriNexEvent;

namespace GarriNex.MainUI
{
	public class UI_GuardianEnchantV2 : PopupPanel
	{
		/// <summary>
		/// Lazily created singleton; it stays null until the instance getter is first read.
		/// </summary>
		private static UI_GuardianEnchantV2 _instance = null;
		/// <summary>
		/// Reports visibility without creating the popup: it returns false when the popup was never
		/// built, whereas reading instance would instantiate it.
		/// </summary>
		public static bool IsVisible() {

			if (_instance == null) {
				return false;
			}
				
			return _instance.gameObject.activeSelf;
		}
		static public UI_GuardianEnchantV2 instance {
			get {
				if (_instance == null) {
					// Loads the prefab on first access. If the prefab lacks this component,
					// _instance stays null, the getter returns null, and the next access tries
					// again.
					GameObject go = (GameObject)Instantiate(Resources.Load("ui/UI_GuardianEnchantV2", typeof(GameObject)));
					go.name = "UI_GuardianEnchantV2";
					_instance = go.GetComponent<UI_GuardianEnchantV2>();
					
					if(_instance != null)
					{
						MainUI_AttachData.AttachToCamera(_instance);
						
						// The object is activated so that SendMessage reaches InitSingleton, which
						// wires the buttons and deactivates it again; the popup then stays hidden
						// until Show.
						go.SetActive(true);
						
						_instance.SendMessage("InitSingleton");
					}
				}

				return _instance;
			}
		}

		private void InitSingleton()
		{
			// Buttons call back by method name on this object, so renaming OnBtnEnchant,
			// OnBtnClose or OnBtnHelp breaks these bindings.
			btn_enchant.SetCallback(gameObject, "OnBtnEnchant");
			btn_close.SetCallback(gameObject, "OnBtnClose");
			btn_help.SetCallback(gameObject, "OnBtnHelp");
			gameObject.SetActive(false);
		}

		public void Show() {
			// Does nothing while already active, so repeated calls do not restart the fade or
			// reset the move helper.
			if (gameObject.activeSelf) {
				return;
			}

			UI_GuardianBoxV2.instance.TabSelectEnable( false );

			// Resets the slide helper and fades the preview slot back in, because OnBtnEnchant
			// hides the preview and moves it during its effect.
			this.effect_slot_move_helper.Reset();
			this.slot_to.SetActive(true);
			this.gameObject.SetActive(true);
			FadeIn();

			BaseControl.SetInputLayer(transform, InputModule.layer);
		}

		public void Hide() {
			FadeOut();
		}


		/// <summary>
		/// Fade callback from the panel. Only the end of a fade-out hides the object and gives tab
		/// selection back to the guardian box; the end of a fade-in does nothing.
		/// </summary>
		private void OnFadeEnd(bool is_fade_out) {
			if (is_fade_out) {
				gameObject.SetActive(false);
				UI_GuardianBoxV2.instance.TabSelectEnable( true );
			}
		}

		/// <summary>
		/// Upper bound on material slots. Setup lowers it further for guardians of star grade 5 and
		/// above that are close to their enchant capacity.
		/// </summary>
		const int max_registable_material_count = 3;

		public ButtonControl btn_enchant;
		public FrameBoard board_btn_enchant;
		public ButtonControl btn_close;
		public ButtonControl btn_help;

		/// <summary>
		/// One guardian display panel (icon, level, exp gauge, cost and rate text) with its own
		/// alpha fade. It is used both for the target (slot_from) and for the preview (slot_to).
		/// </summary>
		[Serializable]
		public class EnchantSlot
		{
			public Transform root;

			public UI_Guardian_Item slot;
			public TextLabel txt_level;
			public SpriteGauge exp_gauge;
			public SpriteGauge exp_glow_eff;

			public TextLabel txt_cost;
			public TextLabel txt_enchat_abilaty_rate;

			/// <summary>
			/// The per-frame colour step is fade_speed * Time.deltaTime, e.g. 0.5 * 0.02 = 0.01 at
			/// 50 frames per second.
			/// </summary>
			public float fade_speed	= 0.5f;


			/// <summary>
			/// cur_color is the tint now applied. Update moves it toward target_color, and the fade
			/// counts as finished once the two are equal.
			/// </summary>
			private Color	target_color	= Color.white;
			private Color	cur_color		= Color.white;
			private bool fading			= false;
			private bool is_fade_out	= false;
			/// <summary>
			/// Renderers under root, captured when a fade starts. The field is null when no fade is
			/// running, and Update checks that before doing any work.
			/// </summary>
			private RenderBase[] faders;


			/// <summary>
			/// Does not toggle at once: it starts a fade, and hiding only takes effect when the
			/// fade-out completes in Update.
			/// </summary>
			public void SetActive(bool active)
			{
				if( active ) {
					FadeIn();
				} else {
					FadeOut();
				}
			}

			/// <summary>
			/// Activates root first so the children are visible during the fade. The fade starts
			/// from cur_color, so a fade-in that interrupts a fade-out continues from the current
			/// alpha.
			/// </summary>
			void FadeIn()
			{
				root.gameObject.SetActive( true );

				fading		= true;
				is_fade_out = false;
				target_color = Color.white;

				// Passing true includes inactive children, so renderers that are switched on later
				// in the fade still get the alpha.
				faders = root.GetComponentsInChildren<RenderBase>(true);

				foreach( RenderBase render in faders ) {
					render.StartAlphaFading(cur_color);
				}
			}

			/// <summary>
			/// Leaves root active; Update reaches full transparency and then OnFadeEnd deactivates
			/// it.
			/// </summary>
			void FadeOut()
			{
				fading		= true;
				is_fade_out	= true;
				target_color = new Color(1f, 1f, 1f, 0f);
				faders = root.GetComponentsInChildren<RenderBase>(true);

				foreach( RenderBase render in faders ) {
					render.StartAlphaFading(cur_color);
				}
			}

			/// <summary>
			/// Ends fading on each renderer that still exists and drops the list, which makes
			/// Update idle until the next fade.
			/// </summary>
			void EndFade()
			{
				fading = false;

				if (faders != null) {
					foreach (RenderBase render in faders) {
						if (render != null) {
							render.EndAlphaFading();
						}
					}
				}

				faders = null;
			}

			/// <summary>
			/// The argument is the is_fade_out flag passed by Update, so only a completed fade-out
			/// deactivates root.
			/// </summary>
			void OnFadeEnd(bool is_fade_end)
			{
				if( is_fade_end ) {
					root.gameObject.SetActive( false );
				}
			}

			void SetFadeOut()
			{
				target_color = cur_color = new Color(1f, 1f, 1f, 0f);
			}

			void SetFadeIn()
			{
				target_color = cur_color = Color.white;
			}


			/// <summary>
			/// Must be called every frame by the owner; the panel's Update does this for both
			/// slots. Once cur_color reaches the target it ends the fade and, after a fade-out,
			/// hides root.
			/// </summary>
			public void Update() {
				if (faders != null) {
					if (target_color != cur_color || fading) {
						cur_color = Util.MoveTowards(cur_color, target_color, fade_speed * Time.deltaTime);

						foreach( RenderBase render in faders ) {
							if( render != null ) {
								render.SetAlphaFading(cur_color);
							}
						}

						if (target_color == cur_color) {
							EndFade();
							OnFadeEnd(is_fade_out);
						}
					}
				}
			}

			/// <summary>
			/// Fills the slot from a guardian: icon, level, exp ratio, enchant cost and the ability
			/// rate of its current enchant grade. The glow gauge is hidden so the plain gauge
			/// shows.
			/// </summary>
			void Setup(GuardianDataInfo g)
			{
				slot.Setup(g);

				exp_gauge.gameObject.SetActive( true );
				exp_glow_eff.gameObject.SetActive( false );

				txt_level.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", g.level) );
				exp_gauge.SetGaugeNow( g.GetExpRatio() );

				txt_cost.SetText( g.GetEnchantCost().ToString() );

				string key = string.Format("gdn_reinforce{0}", g.enchant_grade);
				// The table value is a multiplier keyed by grade; for example, a value of 1.25
				// under gdn_reinforce3 is shown as 25 %.
				double rate = (SandBox.RefRate.GetInstance().Get(key) - 1.0f) * 100.0f;
				txt_enchat_abilaty_rate.SetText( string.Format("{0} %", rate.ToString("N0") ));
			}

			// The next grade's rate as the tutorial names it (on the preview slot).
			public TextLabel val_next_enchanced_rate { get { return txt_enchat_abilaty_rate; } }

			/// <summary>
			/// Setting runs Setup and redraws every label; getting reads back whatever guardian the
			/// icon slot holds.
			/// </summary>
			public GuardianDataInfo guardian 
			{
				get {
					return slot.GetGuardian();
				}

				set {
					this.Setup( value );
				}
			}

			/// <summary>
			/// Animates the glow gauge from the pre-enchant state (pre_level, pre_ratio) up to the
			/// guardian's current level and ratio, filling one full bar per level gained.
			/// OnBtnEnchant calls it after the enchant request succeeds.
			/// </summary>
			public IEnumerator _ProcessExpGain(int pre_level, float pre_ratio, float duration, float wait_for_end)
			{
				// When neither level nor ratio changed, or no glow gauge exists, it only waits the
				// full time and redraws. The && pairs are evaluated before the ||.
				if ( pre_level == guardian.level && pre_ratio == guardian.GetExpRatio() || exp_glow_eff == null) {
					yield return new WaitForSeconds(duration + wait_for_end);

					Setup(guardian);
					yield break;
				}


				//	초기화
				float effect_duration	= 1.5f;

				int _cur_level			= guardian.level;
				float _cur_ratio		= guardian.GetExpRatio();

				// At max level the ratio is taken as 0, so the animation stops at the start of the
				// max level's bar.
				if (_cur_level == guardian.max_level) {
					_cur_ratio			= 0.0f;
				}

				// ratio_depth is the total gauge distance measured in bars; e.g. from level 3 to
				// level 5 at ratio 0.2 gives 2 + 0.2 = 2.2.
				int level_diff			= _cur_level - pre_level;

				float ratio_depth		= level_diff + _cur_ratio;
				if (level_diff == 0) {
					// Within one level the gauge fills to the new ratio, e.g. 0.4 to 0.7 gives
					// 0.7.
					ratio_depth = _cur_ratio;
				}

				// glowratio is the distance to cover from the current fill, and the speed scales
				// with it so larger gains move faster; e.g. (2.2 - 0.4) * 10 / 1.5 = 12.
				float glowratio			= ratio_depth - pre_ratio;

				exp_glow_eff.SetGaugeNow(pre_ratio);
				exp_glow_eff.speed		= glowratio * 10 / (effect_duration);
				exp_glow_eff.update_type	= SpriteGauge.UpdateType.Blending;
				exp_glow_eff.update_type	= SpriteGauge.UpdateType.Blending;

				exp_gauge.gameObject.SetActive(false);
				exp_glow_eff.gameObject.SetActive(true);


				int temp_level = pre_level;
				float current_ratio = 0.0f;

				// Whenever the glow gauge reaches its target or fills, the consumed amount is
				// taken off ratio_depth. A full bar raises temp_level and resets the gauge to 0,
				// and the next target is min(ratio_depth, 1). Depth 2.2 from 0.4: fill to 1 (level
				// 4, 1.2 left), fill to 1 (level 5, 0.2 left), fill to 0.2, stop.
				while (true) {
					if (exp_glow_eff.cur_gauge == 1.0f || exp_glow_eff.cur_gauge == exp_glow_eff.target_gauge) {
						ratio_depth -= current_ratio;

						if (current_ratio == 1.0f) {
							++temp_level;

							// A bar that ends while the guardian is at max level shows the max
							// label in the max colour and ends the animation there.
							if (guardian.level == guardian.max_level) {
								txt_level.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", guardian.max_level.ToString() ) );

								this.slot.txt_level_max.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", guardian.max_level.ToString() ) );
								this.slot.txt_level_max.SetColor( UI_Guardian_Item.max_level_color );
								break;
							} else {
								txt_level.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", temp_level.ToString() ) );

								this.slot.txt_level_max.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", temp_level.ToString() ) );
								this.slot.txt_level_max.SetColor( UI_Guardian_Item.level_color );

								exp_glow_eff.SetGaugeNow(0f);
							}
						}
					}

					if (ratio_depth > 0.0f) {
						current_ratio		= ( ratio_depth >= 1.0f) ? 1.0f : ratio_depth;
						exp_glow_eff.target_gauge	= current_ratio;
					} else {
						break;
					}

					yield return 0;
				}

				// Passes the final fill to the plain gauge, which stays hidden until the next
				// Setup activates it.
				exp_gauge.SetGaugeNow( exp_glow_eff.cur_gauge );
				yield return new WaitForSeconds(wait_for_end);
			}
		} // EnchantSlot

		/// <summary>
		/// Material slots. Tracks which slots are active and what each holds, and tells the
		/// guardian box to mark an item as used or free whenever a slot is filled or emptied.
		/// </summary>
		[Serializable]
		public class MaterialInfo
		{
			/// <summary>
			/// Snapshot of one filled slot, used by RerangeMats while it empties and refills the
			/// slots.
			/// </summary>
			private class SlotInfo
			{
				public int index;
				public GuardianDataInfo g;
				public GuardianItemDataInfo gi;
			}


			public Texture tx_empty_guardian;
			/// <summary>
			/// Root position for each active-slot count, indexed by count minus one; for example,
			/// two slots use entry 1.
			/// </summary>
			public Vector3[] mat_slot_poses;


			public Transform root_mat;
			public UI_Guardian_Item[] materials;
			/// <summary>
			/// Number of slots activated by the last Setup; Clear walks only these slots.
			/// </summary>
			private int mat_count;

			/// <summary>
			/// Only active slots holding a guardian are returned; stone items are left out, which
			/// is why ResetTarget gets exp from guardians only.
			/// </summary>
			public GuardianDataInfo[] GetMatGuardians()
			{
				List< GuardianDataInfo > guardians = new List<GuardianDataInfo>();

				foreach (UI_Guardian_Item material in materials) {
					if (material.gameObject.activeSelf && material.GetGuardian() != null)
						guardians.Add(material.GetGuardian());
				}

				return guardians.ToArray();
			}

			/// <summary>
			/// Activates the first mat_num slots, hides the rest and empties every slot. Unlike
			/// Clear, it does not tell the guardian box to release anything.
			/// </summary>
			public void Setup(int mat_num)
			{
				mat_count	= mat_num;
				root_mat.localPosition = mat_slot_poses[mat_count - 1];

				for( int idx = 0; idx < materials.Length; ++idx ) {
					if (idx < mat_count) {
						materials[idx].gameObject.SetActive( true );
					} else {
						materials[idx].gameObject.SetActive( false );
					}

					materials[idx].Init();
					materials[idx].board.SetTexture( this.tx_empty_guardian );
				}
			}

			/// <summary>
			/// Empties the active slots and clears the guardian box's use mark for each guardian
			/// held. OnBtnEnchant calls it after a successful enchant.
			/// </summary>
			public void Clear()
			{
				for( int idx = 0; idx < mat_count; ++idx ) {
					if (materials[idx].GetGuardian() != null) {
						UI_GuardianBoxV2.instance.SetUseMatarialGuardian(materials[idx].GetGuardian(), false);
					}

					materials[idx].Init();
					materials[idx].board.SetTexture( this.tx_empty_guardian );
				}
			}

			/// <summary>
			/// Maps a touched collider to its slot. An empty slot counts as no hit, so touching it
			/// removes nothing.
			/// </summary>
			UI_Guardian_Item FindSlot(Collider col)
			{
				UI_Guardian_Item slot = null;

				foreach( UI_Guardian_Item material in materials ) {
					if( material.col == col ) {
						slot = material;
						break;
					}
				}

				if (slot == null)
					return null;

				if (slot.GetGuardian() == null && slot.GetGuardianStone() == null)
					return null;

				return slot;
			}

			/// <summary>
			/// Moves the remaining materials to the front after one is removed. It snapshots the
			/// filled slots in order, empties them, then re-adds each through AddMaterial's
			/// first-empty search; e.g. A, empty, C becomes A, C, empty.
			/// </summary>
			void RerangeMats()
			{
				List<SlotInfo> list_slot_info = new List<SlotInfo>();

				int index = 0;
				foreach (UI_Guardian_Item material in materials) {
					if (material.GetGuardian() != null) {
						SlotInfo info	= new SlotInfo();
						info.index		= index;
						info.g			= material.GetGuardian();
						info.gi			= null;
						list_slot_info.Add( info );

						material.Init();
						material.board.SetTexture( this.tx_empty_guardian );
						index++;
					}
					else if (material.GetGuardianStone() != null) {
						SlotInfo info	= new SlotInfo();
						info.index		= index;
						info.g			= null;
						info.gi			= material.GetGuardianStone();
						list_slot_info.Add( info );

						material.Init();
						material.board.SetTexture( this.tx_empty_guardian );
						index++;
					}
				}

				foreach( SlotInfo info in list_slot_info ) {
					if (info.g != null) {
						AddMaterial(info.g);
					} else if (info.gi != null) {
						AddMaterial(info.gi);
					}
				}
			}

			/// <summary>
			/// Stops at the first inactive slot, since Setup activates a prefix. The slots count as
			/// full when every active slot holds something, and as full when no slot is active.
			/// </summary>
			public bool IsFullSlot() {
				//	active 조건, null 조건
				foreach( UI_Guardian_Item material in materials) {
					if( !material.gameObject.activeSelf ) {
						break;
					}

					if( material.GetGuardian() == null && material.GetGuardianStone() == null ) {
						return false;
					}
				}

				return true;
			}

			/// <summary>
			/// Puts g into the first active empty slot. If none is found, emptyIdx stays 0, so slot
			/// 0's current occupant is released in the guardian box and replaced.
			/// </summary>
			public void AddMaterial(GuardianDataInfo g)
			{
				int emptyIdx = 0;
				for( int i = 0; i < materials.Length; ++i ) {
					if (materials[i].gameObject.activeSelf && materials[i].GetGuardian() == null && materials[i].GetGuardianStone() == null) {
						emptyIdx = i;
						break;
					}
				}

				if (materials[emptyIdx].GetGuardian() != null) {
					UI_GuardianBoxV2.instance.SetUseMatarialGuardian(materials[emptyIdx].GetGuardian(), false);
				}

				if (materials[emptyIdx].GetGuardianStone() != null) {
					UI_GuardianBoxV2.instance.SetUseMatarialItem(materials[emptyIdx].GetGuardianStone(), false);
				}

				materials[emptyIdx].Setup(g);
				UI_GuardianBoxV2.instance.SetUseMatarialGuardian(g, true);
			}

			/// <summary>
			/// Same placement rules as the guardian overload, but the stone item is marked as used
			/// instead.
			/// </summary>
			public void AddMaterial(GuardianItemDataInfo gi)
			{
				int emptyIdx = 0;
				for( int i = 0; i < materials.Length; ++i ) {
					if (materials[i].gameObject.activeSelf && materials[i].GetGuardian() == null && materials[i].GetGuardianStone() == null) {
						emptyIdx = i;
						break;
					}
				}

				if (materials[emptyIdx].GetGuardian() != null) {
					UI_GuardianBoxV2.instance.SetUseMatarialGuardian(materials[emptyIdx].GetGuardian(), false);
				}

				if (materials[emptyIdx].GetGuardianStone() != null) {
					UI_GuardianBoxV2.instance.SetUseMatarialItem(materials[emptyIdx].GetGuardianStone(), false);
				}

				materials[emptyIdx].Setup(gi);
				UI_GuardianBoxV2.instance.SetUseMatarialItem(gi, true);
			}

			/// <summary>
			/// Handles one touch per frame. A touch on a filled slot releases its item in the
			/// guardian box, empties the slot and compacts the rest; only then does it return true,
			/// so the panel recomputes preview and cost.
			/// </summary>
			public bool Process_Input()
			{
				TouchData tcData = InputModule.SingleTouchDown();
				if (tcData != null) {
					Collider col = InputModule.HitCollider(tcData.pos);
					if (col != null) {
						UI_Guardian_Item slot = FindSlot(col);
						if( slot == null ) {
							return false;
						}

						if (slot.GetGuardian() != null) {
							UI_GuardianBoxV2.instance.SetUseMatarialGuardian(slot.GetGuardian(), false);
						} else if (slot.GetGuardianStone() != null) {
							UI_GuardianBoxV2.instance.SetUseMatarialItem(slot.GetGuardianStone(), false);
						}

						slot.Init();
						slot.board.SetTexture(tx_empty_guardian);
						RerangeMats();
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Counts slots holding a guardian or a stone; each one raises the preview's enchant
			/// grade and the cost by one step.
			/// </summary>
			public int GetMatCount()
			{
				int count = 0;
				foreach (UI_Guardian_Item material in materials) {
					if (material.GetGuardian() != null || material.GetGuardianStone() != null)
						count++;
				}
				return count;
			}

			/// <summary>
			/// These uid lists, taken from active slots, form the enchant request in OnBtnEnchant.
			/// </summary>
			public List<long> GetMatGuardianUids()
			{
				List<long> uids = new List<long>();
				foreach (UI_Guardian_Item material in materials) {
					if (material.gameObject.activeSelf && material.GetGuardian() != null)
						uids.Add(material.GetGuardian().uid);
				}
				return uids;
			}

			public List<long> GetMatItemUids()
			{
				List<long> uids = new List<long>();
				foreach (UI_Guardian_Item material in materials) {
					if (material.gameObject.activeSelf && material.GetGuardianStone() != null)
						uids.Add(material.GetGuardianStone().uid);
				}
				return uids;
			}

			/// <summary>
			/// Names for the analytics events written after a successful enchant.
			/// </summary>
			public List<string> GetMatGuardianEnNames()
			{
				List<string> EnNames = new List<string>();
				foreach (UI_Guardian_Item material in materials) {
					if (material.gameObject.activeSelf && material.GetGuardian() != null)
						EnNames.Add( material.GetGuardian().GetEnName() );
				}
				return EnNames;
			}

			public List<string> GetMatItemnEnNames()
			{
				List<string> names = new List<string>();
				foreach (UI_Guardian_Item material in materials) {
					if (material.gameObject.activeSelf && material.GetGuardianStone() != null)
						names.Add( material.GetGuardianStone().GetName() );
				}
				return names;
			}
		} // MaterialInfo


		/// <summary>
		/// slot_from shows the guardian being enchanted; slot_to shows the preview built by
		/// ResetTarget.
		/// </summary>
		public EnchantSlot slot_from;
		public EnchantSlot slot_to;
		/// <summary>
		/// Slides the slots aside during the enchant effect; OnBtnEnchant polls its RunStep to wait
		/// for each move.
		/// </summary>
		public UIMoveAndRestoreHelper effect_slot_move_helper;

		private GuardianDataInfo temp_buid_result_guardian;

		//	재료
		public MaterialInfo material_info;

		//---	cost
		private int need_cost;
		public TextLabel txt_cost;
		//--- 

		//	변화 결과
		private GuardianDataInfo temp_enchated_guardian;
		public GuardianDataInfo TargetGuardian {
			get { return slot_from.guardian; }
		}

		// The tutorial actor's names of this screen (as the growth, exceed and enchant steps read
		// it): the target, the preview of the next grade, the material slots, the enchant button.
		public EnchantSlot target_info { get { return slot_from; } }
		public EnchantSlot info { get { return slot_from; } }
		public EnchantSlot guardian_info { get { return slot_to; } }
		public UI_Guardian_Item[] mat_slots { get { return material_info.materials; } }
		public ButtonControl btn_growth { get { return btn_enchant; } }

		/// <summary>
		/// Builds the preview by copying the target's tid, level, max level and exp. The enchant
		/// grade rises by the material count, at least 1, so an empty screen previews the next
		/// grade. Each material guardian adds exp × star-grade factor × same-master-type bonus,
		/// truncated; e.g. 1000 × 1.5 × 1.2 = 1800.
		/// </summary>
		void ResetTarget()
		{
			GuardianDataInfo targetGuardian = slot_from.guardian;
			// The preview object is created once and reused on every rebuild.
			if (temp_enchated_guardian == null)
				temp_enchated_guardian = new GuardianDataInfo();

			int mat_count = Mathf.Max(material_info.GetMatCount(), 1);
			temp_enchated_guardian.Set(targetGuardian.tid,
				targetGuardian.level,
				targetGuardian.max_level,
				targetGuardian.enchant_grade + mat_count);
			temp_enchated_guardian.exp = targetGuardian.exp;


			GuardianDataInfo[] mats = material_info.GetMatGuardians();
			if (mats != null && mats.Length > 0) {
				long gain_exp = 0;
				double evolution_material_exp_factor = SandBox.RefConstant.GetInstance().GetDouble("guardian_reinforcement_exp_same_type_bonus_factor");
				int targetMasterType = slot_from.guardian.GetMasterType();

				foreach (GuardianDataInfo g in mats) {
					double total_exp = (double)g.exp;

					SandBox.RefGuardianReinforcementExp.RefGuardianReinforcementExp_Record exp_info = null;
					exp_info = SandBox.RefGuardianReinforcementExp.GetInstance().Get(g.GetStarGrade());
					if (exp_info != null) {
						total_exp *= exp_info.evolution_material_exp_factor;
					}

					//	같은 속성인 경우
					if (targetMasterType == g.GetMasterType()) {
						total_exp *= evolution_material_exp_factor;
					}

					gain_exp += (long)total_exp;
				}

				GuardianDataInfo.AppendExp(temp_enchated_guardian, gain_exp);
			}
				

			// Assigning runs EnchantSlot.Setup, which redraws the preview panel.
			slot_to.guardian = temp_enchated_guardian;
		}

		/// <summary>
		/// Redraws the panel for the enchanted guardian, then replays the highlight animations on
		/// the rate and enchant-level text, and on the cost only when the cost went up.
		/// </summary>
		void SetupForEffectEnd(GuardianDataInfo g, bool upgrade_cost)
		{
			Setup(g);

			Animation ani = null;

			if (upgrade_cost) {
				ani = slot_from.txt_cost.gameObject.GetComponent<Animation>();
				if (ani != null) {
					ani.Play();
				}
			}

			ani = slot_from.txt_enchat_abilaty_rate.gameObject.GetComponent<Animation>();
			if (ani != null) {
				ani.Play();
			}

			ani = slot_from.slot.txt_enchanged_level.gameObject.GetComponent<Animation>();
			if (ani != null) {
				ani.Play();
			}
		}

		/// <summary>
		/// Sums the gold of the next grade records, one record per material and at least one; e.g.
		/// grade 2 with two materials sums the records for grades 3 and 4. Missing records add
		/// nothing, and a total of 0 is shown as " -".
		/// </summary>
		private void BuildCost(int mat_count)
		{
			GuardianDataInfo targetGuardian = slot_from.guardian;

			int param_mat_count = Mathf.Max(mat_count, 1);
			int cur_enchant_grade = (int)targetGuardian.enchant_grade;

			need_cost = 0;

			for (int cost_index = 1; cost_index <= param_mat_count; ++cost_index) {
				SandBox.RefGuardianEnchant.RefGuardianEnchant_Record record = SandBox.RefGuardianEnchant.GetInstance().Get(cur_enchant_grade + cost_index);
				if (record != null) {
					need_cost += record.gold;
				}
			}

			if (need_cost == 0) {
				txt_cost.SetText( " -" );
			} else {
				txt_cost.SetText( need_cost.ToString("N0") );
			}
		}

		/// <summary>
		/// Entry point for a target. It limits the material slots, rebuilds preview and cost unless
		/// the guardian is at capacity, switches the box to the enchant view, refreshes the button
		/// and may start the tutorial.
		/// </summary>
		public void Setup(GuardianDataInfo g)
		{
			UI_GuardianBoxV2.instance.TabSelectEnable( false );

			slot_from.guardian		= g;

			int max_enchant			= max_registable_material_count;
			// From star grade 5 the slot count is capped by the remaining capacity; e.g. capacity
			// 10 and grade 9 leave 1 slot. Lower grades always get 3 slots.
			if (g.GetStarGrade() >= 5) {
				int remind_enchant	= g.enchant_capacity - g.enchant_grade;
				max_enchant			= Mathf.Min(max_registable_material_count, remind_enchant);
			}

			// At full capacity the material slots and preview are left untouched and the cost
			// shows " -".
			if (g.enchant_grade != g.enchant_capacity ) {
				material_info.Setup(max_enchant);

				ResetTarget();
				BuildCost( material_info.GetMatCount() );
			} else {
				need_cost = 0;
				txt_cost.SetText( " -" );
			}

			UI_GuardianBoxV2.instance.SetShowType( UI_Guardian_BoardV2.ShowType.Enchant );

			RefreshButtonState();

			// The tutorial starts only while its first step is incomplete and the guardian box
			// reports this guardian as triggering it.
			if (!TutorialManager.instance.IsCompleted(TutorialManager.TutorialType.GuardianEnchant, 0) && 
				UI_GuardianBoxV2.instance.IsGuardianEnchantTriggered( g )) {
				TutorialManager.instance.StartStep(5);
				UI_Tutorial.instance.StartTutorial();
			}
		}

		/// <summary>
		/// Checks run in order: capacity, same evolve group, not already registered. E.g. capacity
		/// 10 and grade 8 allow one material (10 &lt; 1 + 8 + 1 is false) but block a second (10
		/// &lt; 11).
		/// </summary>
		public void AddMaterial(GuardianDataInfo g)
		{
			if( slot_from.guardian.enchant_capacity < material_info.GetMatCount() + slot_from.guardian.enchant_grade + 1 ) {
				GarriNex.Popup.UI_Popup.Spawn_CommonConfirm( MultiLangTable.GetString("WARNING_GUARDIAN_ENCHANT_MAX_LEVEL_2", this.slot_from.guardian.GetStarGrade(), this.slot_from.guardian.enchant_capacity) );
				return;
			}

			if( g.GetEvolveGroup() != slot_from.guardian.GetEvolveGroup() ) {
				UI_Popup_Warning_Notice.instance.PushNotice( MultiLangTable.GetString("WARNING_MAT_GUARDIAN_NOT_IN_EVOLVE_GROUP") );
				return;
			}

			foreach( UI_Guardian_Item item in this.material_info.materials ) {
				if (item.GetGuardian() != null) {
					if (item.GetGuardian().uid == g.uid) {
						UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_ALREADY_REGISTER_MATERIAL"));
						return;
					}
				}
			}

			material_info.AddMaterial(g);
			ResetTarget();

			BuildCost(material_info.GetMatCount());

			RefreshButtonState();
		}

		/// <summary>
		/// Same capacity and duplicate checks as the guardian overload. A stone also needs item
		/// type 41 and a side equal to the target's master type or 4.
		/// </summary>
		public void AddMaterial(GuardianItemDataInfo gi)
		{
			if( slot_from.guardian.enchant_capacity < material_info.GetMatCount() + slot_from.guardian.enchant_grade + 1 ) {
				GarriNex.Popup.UI_Popup.Spawn_CommonConfirm(MultiLangTable.GetString("WARNING_GUARDIAN_ENCHANT_MAX_LEVEL_2", this.slot_from.guardian.GetStarGrade(), this.slot_from.guardian.enchant_capacity));
				return;
			}

			SandBox.RefItem.RefItem_Record record = gi.GetRecord();
			if (record.item_type != 41) {
				UI_Popup_Warning_Notice.instance.PushNotice( MultiLangTable.GetString("WARNING_MAT_NOT_ENCHANTSTONE") );
				return;
			}

			if (record.side != slot_from.guardian.GetMasterType() && record.side != 4) {
				UI_Popup_Warning_Notice.instance.PushNotice( MultiLangTable.GetString("POPUP_ITEM_EQUIP_FAIL_CLASS") );
				return;
			}

			foreach( UI_Guardian_Item item in this.material_info.materials ) {
				if (item.GetGuardianStone() != null) {
					if (item.GetGuardianStone().uid == gi.uid) {
						UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_ALREADY_REGISTER_MATERIAL"));
						return;
					}
				}
			}

			material_info.AddMaterial(gi);
			ResetTarget();

			BuildCost(material_info.GetMatCount());

			RefreshButtonState();
		}

		/// <summary>
		/// The button is enabled only while at least one material is registered; the grayscale
		/// shader marks the disabled state.
		/// </summary>
		public void RefreshButtonState()
		{
			btn_enchant.btn_enable = material_info.GetMatCount() > 0;

			if (btn_enchant.btn_enable) {
				board_btn_enchant.SetShader( Shader.Find("DSCommon/UI/Basic") );
			} else {
				board_btn_enchant.SetShader( Shader.Find("DSCommon/UI/Grayscale") );
			}
		}

		public bool IsFullMaterial()
		{
			return material_info.IsFullSlot();
		}

		/// <summary>
		/// Only active slots holding a guardian are included.
		/// </summary>
		public GuardianDataInfo[] GetMaterialGuardian()
		{
			List <GuardianDataInfo> list = new List<GuardianDataInfo>();

			foreach (UI_Guardian_Item material in material_info.materials) {
				if (material.gameObject.activeSelf && material.GetGuardian() != null) {
					list.Add(material.GetGuardian());
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Counts guardians in every slot; stone items are not counted.
		/// </summary>
		public int GetMaterialGuardianCount()
		{
			int count = 0;
			foreach (UI_Guardian_Item material in material_info.materials) {
				if (material.GetGuardian() != null) {
					++count;
				}
			}

			return count;
		}

		/// <summary>
		/// Advances both slots' fades each frame, then handles touch removal; a removal triggers
		/// the same refresh sequence as adding.
		/// </summary>
		public override void Update() {
			base.Update();
			this.slot_from.Update();
			this.slot_to.Update();

			if (material_info.Process_Input()) {
				ResetTarget();

				BuildCost(material_info.GetMatCount());

				RefreshButtonState();
			}
		}

		IEnumerator OnBtnEnchant(ButtonControl b)
		{
			// Each check below ends the coroutine before any request is sent and before the input
			// layer is raised.
			GuardianManager.ErrorInfo error_info = GuardianManager.instance.CheckUsable(slot_from.guardian.uid);
			if (error_info != null) {
				UI_Popup_Warning_Notice.instance.PushNotice( GuardianDataInfo.ErrorString(error_info) );

				yield break;
			}


			if (slot_from.guardian.enchant_capacity <= slot_from.guardian.enchant_grade) {
				UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_NEED_TO_MORE_EVOLUTION"));

				yield break;
			}

			if (need_cost > PlayerDataManager.instance.GetUserInfo().gold) {
				UI_Popup.Spawn_NotEnoughMoney(MultiLangTable.GetString("POPUP_NOT_ENOUGH_GOLD"), UI_PremiumShop.Category_Type.Gold);
				yield break;
			}

			// Blocks other input while the request and effects run; each later exit from this
			// coroutine lowers the layer again.
			InputModule.LayerUp();

			long target_uid				= slot_from.guardian.uid;
			List<long> mat_guardians	= material_info.GetMatGuardianUids();
			List<long> mat_items		= material_info.GetMatItemUids();

			// True when the preview gained exp over the target, i.e. some material guardian added
			// exp; only then does the gauge animation run.
			bool is_evolving			= slot_from.guardian.exp < slot_to.guardian.exp;
			// Captured before the request so they can be compared with the guardian after it.
			int pre_level				= slot_from.guardian.level;
			float pre_ratio				= slot_from.guardian.GetExpRatio();
			int pre_enchant_cost		= slot_from.guardian.GetEnchantCost();
			string target_enname		= slot_from.guardian.GetEnName();
			List<string> mat_guardian_enname = material_info.GetMatGuardianEnNames();
			List<string> mat_item_enname = material_info.GetMatItemnEnNames();


			TelteLor.MiniJSON.JsonDic jd = new TelteLor.MiniJSON.JsonDic();
			yield return PlayerDataManager.instance.SendReqGuardianEnchantV2(target_uid, mat_guardians, mat_items, jd);
			if (jd.GetString("result") == "ok") {
				var updated_guardian = slot_from.guardian;
				GarriNexEvent.OnGuardianEnchanted(updated_guardian);

				foreach (string en_name_mat_guardian in mat_guardian_enname ) {
					GA_GarriNexEvent.WriteEvent_EnhancedGuardian(target_enname, en_name_mat_guardian, string.Empty);
				}

				foreach (string en_name_mat_item in mat_item_enname ) {
					GA_GarriNexEvent.WriteEvent_EnhancedGuardian(target_enname, en_name_mat_item, string.Empty);
				}


				// On success the preview fades out and the slots slide aside; the coroutine waits
				// for the helper to reach Hold.
				slot_to.SetActive(false);
				effect_slot_move_helper.MoveStart(false);
			} else {
				InputModule.LayerDown();
				UI_Popup.Spawn_CommonSendReqError(jd.GetString("result"));
				yield break;
			}

			while (effect_slot_move_helper.RunStep != UIMoveAndRestoreHelper.Step.Hold) {
				yield return 0;
			}


			string targetpath		= "ui_guardianenhance_resource";
			// A guardian with star grade 5 or above that reached capacity gets a different absorb
			// effect.
			if (slot_from.guardian.enchant_capacity == slot_from.guardian.enchant_grade && slot_from.guardian.GetStarGrade() >= 5) {
				targetpath			= "ui_guardianenhance_transcendence_us";
			}


			UI_Guardian_Item[] mats = material_info.materials;
			
			// Spawns the absorb effect on each filled material slot, one at a time, and points
			// every gravity effect at the target icon.
			for (int idx = 0; idx < mats.Length; ++idx) {
				UI_Guardian_Item mat = mats[idx];

				if (mat.GetGuardian() == null && mat.GetGuardianStone() == null)
					continue;

				Effect.Effect_BasicParam.AsyncSpawnResult eff_info = new Effect.Effect_BasicParam.AsyncSpawnResult();
				yield return Effect.Effect_BasicParam.Spawn(targetpath, TelteLor.Scene.AssetType.Resource
					, mat.board.transform
					, mat.board.transform, eff_info);

				Effect.Effect_BasicParam eff = eff_info.effect_result;
				eff.transform.localPosition		= Vector3.zero;

				TelteLor.Scene.GravityEffect[] gravities = eff.gravity_effect;
				for (int a = 0; a < gravities.Length; ++a) {
					TelteLor.Scene.GravityEffect gravity = gravities[a];
					gravity.gravity_target		= this.slot_from.slot.board.transform;
				}
			}

			// The materials stay drawn while the absorb effects run, and are cleared afterwards.
			yield return new WaitForSeconds(1.4f);


			this.material_info.Clear();
			GarriNex.Effect.Effect_BasicParam.Spawn("ui_guardianenhance_receive", TelteLor.Scene.AssetType.Resource
				, this.slot_from.slot.board.transform
				, this.slot_from.slot.board.transform);


			// The 3.8 s wait equals 1.0 + 1.8 + 1.0, the time the gauge animation takes on its
			// no-change path.
			if (is_evolving) {
				yield return new WaitForSeconds(1.0f);
				yield return StartCoroutine(slot_from._ProcessExpGain(pre_level, pre_ratio, 1.8f, 1.0f));
			} else {
				yield return new WaitForSeconds(3.8f);
			}


			// The cost text animates only when the enchant cost increased.
			SetupForEffectEnd(slot_from.guardian, ((pre_enchant_cost < slot_from.guardian.GetEnchantCost())));


			yield return new WaitForSeconds(0.8f);


			// When the guardian cannot be reinforced further, the popup closes instead of
			// restoring the slots.
			if (!GuardianDataInfo.CanReinforce(slot_from.guardian)) {
				InputModule.LayerDown();
				OnBtnClose(null);
				yield break;
			}

			// Slides the slots back, waits until the helper is idle, then shows the preview again.
			effect_slot_move_helper.Restore(false);

			while (effect_slot_move_helper.RunStep != UIMoveAndRestoreHelper.Step.Non) {
				yield return 0;
			}

			slot_to.SetActive(true);
			InputModule.LayerDown();
		}

		/// <summary>
		/// Hides with a fade and returns the guardian box to its menu with this guardian selected.
		/// </summary>
		public void OnBtnClose(ButtonControl b)
		{
			Hide();
			UI_GuardianBoxV2.instance.TabSelectEnable( true );
			UI_GuardianBoxV2.instance.SetShowType( UI_Guardian_BoardV2.ShowType.Menu );
			UI_GuardianBoxV2.instance.PostSelectGuardian( slot_from.guardian );
			UI_GuardianBoxV2.instance.ShowSummonAndEquip();
		}

		public void OnBtnHelp(ButtonControl b) {
			UI_ContentsGuide.instance.ShowDirectGuide( ContentsGuide.TYPE.GUARDIAN, ContentsGuide.SORT.ENCHANT, 3, 0 );
		}
	}
}
