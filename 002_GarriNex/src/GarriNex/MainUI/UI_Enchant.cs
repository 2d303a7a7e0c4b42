/*
 * Runs the blacksmith popup for three jobs: raising an equipment item's level with material items,
 * enchanting a socket stone with materials, and rerolling one option of a socket stone. The
 * instance is created once from a prefab and shown through Show, which resets the slots for the
 * chosen mode. After that, the forge item box feeds SetEquipmentItem, SetMaterialItem and
 * SetSocketStone, which recompute cost labels and button states. The enchant and change-option
 * buttons are coroutines: each raises the input layer, sends a request, reads "result" from a
 * JsonDic, then runs effect coroutines that animate the gauge and reload the item from the
 * character's inventory or guardian equipment. Update polls option-row touches and re-renders
 * whenever the inventory revision changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TelteLor;
using TelteLor.UI;
using TelteLor.Audio;
using TelteLor.MiniJSON;
using TelteLor.Scene;

using A;
using AgqItem = A.GameItem;
using AtjCharData = A.PlayerCharacter;
using AtcStockpileData = A.CharacterItems;
using AgqEquipOption = GarriNex.SandBox.RefSocketEffect.RefSocketEffect_Record;
using GarriNex.Effect;
using GarriNex.Popup;
using GarriNex.SandBox;
using GarriNex.Field;



namespace GarriNex.MainUI
{
	public class UI_Enchant : PopupPanel
	{
		#region Vars - Singleton
		/// <summary>
		/// Backing field for the lazily created panel; stays null until the instance getter first
		/// succeeds.
		/// </summary>
		private static UI_Enchant _instance = null;
		#endregion

		#region Vars - MaterialSlots
		/// <summary>
		/// Slot holding the item being upgraded or whose socket stone is edited; nearly every
		/// method reads its game_item, so it must be filled before either action button is pressed.
		/// </summary>
		public UI_Enchant_MatSlot equip_slot;
		/// <summary>
		/// Material slots. OnBtnEnchant reads indices 0, 1 and 2 directly, so at least three are
		/// expected; _Show numbers them index + 1 because the equip slot takes number 0.
		/// </summary>
		public UI_Enchant_MatSlot[] mat_slots;

		/// <summary>
		/// Slot for the stone consumed by an option change; whether it holds an item decides if
		/// btn_change_op is enabled.
		/// </summary>
		public UI_ItemSlot mat_socket_slot;

        public FrameBoard enchant_frame_btn;
        public FrameBoard change_op_frame_btn;
		#endregion

		#region Vars - UI Parents
		public Transform socket_page;
		public Transform equip_page;
		public Transform cost_part;
		public Transform root_ui;

		public ButtonControl btn_enchant;
		public ButtonControl btn_back;
		public ButtonControl btn_change_op;
		public ButtonControl btn_back2;
		public ButtonControl btn_help;
		public TextLabel txt_title;
		#endregion

		#region Vars - EquipmentSlot Info
		public TextLabel equip_item_name;
		public TextLabel equip_item_grade;
		public TextLabel equip_item_quality;
		public TextLabel equip_item_level;

		public TextLabel equip_item_param_1;
		public TextLabel equip_item_param_2;
		public TextLabel equip_item_param_3;

		public TextLabel equip_item_param_1_value;
		public TextLabel equip_item_param_2_value;
		public TextLabel equip_item_param_3_value;

		public TextLabel equip_item_param_1_value_add;
		public TextLabel equip_item_param_2_value_add;
		public TextLabel equip_item_param_3_value_add;

		public TextLabel equip_item_class;
		public TextLabel equip_part;

		/// <summary>
		/// One label per socket stone option 1..3, stored at index option - 1. The parent transform
		/// of each label also gives the position of the selection marker.
		/// </summary>
		public TextLabel[] stone_option_info;
		#endregion

		#region Vars - Socket Stone Option Select
		/// <summary>
		/// Touch colliders for the option rows, matched by index with stone_option_info and
		/// tr_option_eff.
		/// </summary>
		public Collider[] col_options_sel;
		public Transform[] tr_option_eff;

		public Transform tr_selected_option;
		/// <summary>
		/// Zero-based option row; OnBtnChangeOption sends it to the server as selected_option + 1.
		/// </summary>
		private short selected_option = 0;
		#endregion

		#region Vars - Cost & etc. to Clear Enchant
		public SpriteGauge exp_gauge;
		public TextLabel exp_value;

		public SpriteGauge exp_gauge_deco;

		public TextLabel enchant_cost;
		public TextLabel open_slot_cost;
		public TextLabel cost_name;
		public TextLabel cost_desc;
		#endregion

		#region Vars - Effects
		public FadeScreenEffect fade_effect;
		public OneTimeCallback time_message;
		public float[] enchant_effect_times;

		public Transform[] page;
		public Transform effect_root;
		public Transform[] effect_mat;
		public Transform effect_root2;
		public Transform result_effect_root;

		private enum Effect_State
		{
			None,
			StartEffect,
			LastEffect,
		};

		/// <summary>
		/// In None, Update handles option-row touches for ChangeOption. In LastEffect it waits for
		/// next_effect_time, fires the final firework and returns to None.
		/// </summary>
		private Effect_State effect_state;

		private float next_effect_time = 0.0f;
		#endregion

		#region Vars - Change Option Params
		private int success_result = 0;
		/// <summary>
		/// Item handed from OnBtnChangeOption to _StartChangeOptionEffect, which displays it once
		/// the particles finish.
		/// </summary>
		private AgqItem change_op_result_item = null;
		/// <summary>
		/// After a non-max Equip upgrade, this uid is looked up in the inventory to refill a
		/// material slot; nothing is added when the lookup returns null.
		/// </summary>
		private long used_equip_material_item_uid = 0;
		#endregion

		#region Vars - Parts
		public Transform cost_root;
		public Transform equip_info_root;
		#endregion

		#region Vars - LastStates
		/// <summary>
		/// Set by OnBtnBack just before Hide so that Hide switches the forge box to type 10; _Show
		/// resets it to false.
		/// </summary>
		private bool from_back_btn = false;
		#endregion

		#region Vars - Textures
		public Texture smithy_button_off;
		public Texture smithy_button_blue;
		public Texture smithy_button_yellow;

		public Texture tex_empty_slot;
		#endregion

		#region Vars - Inners
		public enum Enchant_State
		{
			InputState,
			ResultState
		};

		public enum Enchant_Type
		{
			None,
			Equip,
			ChangeOption,
			EnchantStone,
		};

		private Enchant_State enchant_state;
		private Enchant_Type enchant_type;

		private AtjCharData cur_character = null;

		/// <summary>
		/// Last inventory revision rendered by Check_n_Refresh; -1 forces the next comparison to
		/// fail after a character change.
		/// </summary>
		private int revision_id = 0;

		/// <summary>
		/// Computed by CalcEnchantCost and compared with the player's money by IsReadyToEnchant and
		/// OnBtnEnchant.
		/// </summary>
		private int enchant_price = 0;
		/// <summary>
		/// Shown in open_slot_cost and checked by OnBtnChangeOption. When no table record is found,
		/// it keeps its previous value.
		/// </summary>
		private int open_slot_price = 0;

		private bool is_equip_item = false;
		/// <summary>
		/// Uid of the equipment that carries the socket stone being edited, with is_equip_item
		/// telling whether that equipment belongs to the guardian; 0 means the item in equip_slot
		/// is used directly.
		/// </summary>
		private long parent_equip_item_uid = 0;

		/// <summary>
		/// Collider index from the last touch-down; a touch-up selects a row only if it lands on
		/// the same collider.
		/// </summary>
		private short col_touched_index = 0;

        private UI_Tutorial_Actor tutorial_callback = null;

        /// <summary>
        /// Snapshot of the equipment's level, exp, options and socket count, taken before an Equip
        /// upgrade request is sent.
        /// </summary>
        public AgqItem.Option prevOp = new AgqItem.Option();

		#endregion

		#region Functions - Singleton
		/// <summary>
		/// The first access loads and instantiates "ui/UI_Enchant", attaches it to the camera and
		/// activates it so SendMessage can reach InitSingleton, which deactivates it again. If the
		/// prefab has no UI_Enchant component, _instance stays null and the next access
		/// instantiates again.
		/// </summary>
		public static UI_Enchant instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject lo = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_Enchant",
					                                                                  typeof(GameObject)));
					
					_instance = lo.GetComponent<UI_Enchant>();
					if (_instance != null)
					{
						MainUI_AttachData.AttachToCamera(_instance);
						lo.SetActive(true);
						_instance.SendMessage("InitSingleton");
					}
				}
				
				return _instance;
			}
		}
		#endregion

		/// <summary>
		/// Starts the panel hidden and binds the buttons by method name; both back buttons route to
		/// OnBtnBack.
		/// </summary>
		void InitSingleton()
		{
			gameObject.SetActive(false);

			btn_enchant.SetCallback(gameObject, "OnBtnEnchant");
			btn_back.SetCallback(gameObject, "OnBtnBack");
			btn_change_op.SetCallback(gameObject, "OnBtnChangeOption");
			btn_back2.SetCallback(gameObject, "OnBtnBack");
			btn_help.SetCallback(gameObject, "OnBtnHelp");
		}

		/// <summary>
		/// Resets the equip and material slots to empty and sets the mode, then configures the
		/// pages for it. Equip activates every material slot, EnchantStone activates only slots 0
		/// and 2, and ChangeOption shows the socket page with option 0 selected.
		/// </summary>
		private void _Show(Enchant_Type et)
		{
			UI_Equip.instance.Hide();

			tr_selected_option.gameObject.SetActive(false);

			equip_slot.MakeEmpty();
			equip_slot.SetSlotInfo(0, UI_Enchant_MatSlot.Parent_Type.Enchant);

			for (int i = 0; i < mat_slots.Length; ++i)
			{
				mat_slots[i].MakeEmpty();
				mat_slots[i].SetSlotInfo((i + 1), UI_Enchant_MatSlot.Parent_Type.Enchant);
			}

			enchant_state = Enchant_State.InputState;
			effect_state = Effect_State.None;

			enchant_type = et;

			btn_help.gameObject.SetActive(true);

			if (enchant_type == Enchant_Type.Equip)
			{
				foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
				{
					mat_slot.gameObject.SetActive(true);
				}

                equip_page.gameObject.SetActive(true);
                socket_page.gameObject.SetActive(false);

				txt_title.SetText(MultiLangTable.GetString("SMITH_ENHANCE_MENU"));
			}
			else if (enchant_type == Enchant_Type.EnchantStone)
			{
				// Slot 1's active state is left untouched here, so whatever an earlier mode set
				// remains.
				mat_slots[0].gameObject.SetActive(true);
				mat_slots[2].gameObject.SetActive(true);

                equip_page.gameObject.SetActive(true);
                socket_page.gameObject.SetActive(false);

				txt_title.SetText(MultiLangTable.GetString("SOCKET_TITLE_ENCNANT"));
			}
			else if (enchant_type == Enchant_Type.ChangeOption)
			{
                socket_page.gameObject.SetActive(true);
                equip_page.gameObject.SetActive(false);

				cost_desc.gameObject.SetActive(true);
				btn_change_op.gameObject.SetActive(true);

				tr_selected_option.gameObject.SetActive(true);
				SelChangeOption(0);

				txt_title.SetText(MultiLangTable.GetString("SCCKET_CHANGE_OPTION_TITLE"));

				cost_name.SetText(MultiLangTable.GetString("SOCKET_COST_CHANGE_OPTION"));
			}

			btn_enchant.gameObject.SetActive(true);
			cost_root.gameObject.SetActive(false);

			from_back_btn = false;

			enchant_cost.SetText("0");
			open_slot_cost.SetText("0");

			// Records the current character and inventory revision so Check_n_Refresh does not
			// re-render on the very next frame.
			cur_character = GetPCData();
			revision_id = UI_Inventory.instance.Get_UI_InventoryRevisionID();

			// The forge box is put into type 1 while this panel is open; Hide moves it to type 10
			// only when leaving through the back button.
			UI_ForgeItemBox.instance.SetItemForgeBoxType(1);
		}

		/// <summary>
		/// Activates the panel before _Show so its children can be configured. It also locks the
		/// fader's back button, which OnFadeEnd unlocks when the fade finishes.
		/// </summary>
		public void Show(Enchant_Type e_type, long selected_item_uid)
		{
			gameObject.SetActive(true);
			root_ui.gameObject.SetActive(true);

			_Show(e_type);

			AlphaFader.FaderFadingBackButtonLock = true;

			FadeIn();
		}

		/// <summary>
		/// Ignored when the panel is already inactive or fading out, so repeated calls do not clear
		/// twice. Material slots and their forge box selections are released here, while the equip
		/// slot is only emptied when the fade-out ends.
		/// </summary>
		public void Hide()
		{
			if (!this.gameObject.activeSelf)
				return;
			if (IsFadingOut())
				return;

			is_equip_item = false;

			ClearMaterialSlots();
			UI_ForgeItemBox.instance.ClearSelectedItem();

			if (from_back_btn)
			{
				UI_ForgeItemBox.instance.SetItemForgeBoxType(10);
			}

			enchant_state = Enchant_State.InputState;

			FadeOut();
		}

		/// <summary>
		/// On fade-out, if the forge box is visible and not fading, it is refreshed and an item is
		/// reselected in it. For socket modes that item is the parent equipment, also setting the
		/// socket-management post job; for Equip it is the upgraded item. The panel then clears its
		/// slot and parent link and deactivates. On fade-in it hides chat and takes the input
		/// layer.
		/// </summary>
		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				if (UI_ForgeItemBox.IsVisible())
				{
					if(false == UI_ForgeItemBox.instance.IsFadeOut())
					{
						UI_ForgeItemBox.instance.Check_n_Refresh();
						
						UI_ItemSlot see_item = null;
						
						switch (enchant_type)
						{
							case Enchant_Type.ChangeOption:
							case Enchant_Type.EnchantStone:
								see_item = UI_ForgeItemBox.instance.FindItemSlot(parent_equip_item_uid);
								
								if(null != see_item)
								{
									UI_ForgeItemBox.instance.SetPresetPosetSelectJob(UI_ForgeItemBox.PostJobType.socket_manage);
								}
								break;
								
							case Enchant_Type.Equip:
								see_item = UI_ForgeItemBox.instance.FindItem(equip_slot.game_item);
								break;
						}
						
						if(null != see_item)
						{
							UI_ForgeItemBox.instance.OnSlotSelChanged(see_item);
						}
					}
				}
				
				equip_slot.MakeEmpty();
				parent_equip_item_uid = 0;

				gameObject.SetActive(false);
			}
			else
			{
				UI_Chat.instance.HideChatWnd();
				BaseControl.SetInputLayer(transform, InputModule.layer);
			}

			AlphaFader.FaderFadingBackButtonLock = false;
		}

		/// <summary>
		/// Prefers MainControl's character and falls back to FieldControl's. When neither exists it
		/// returns null, and Check_n_Refresh then does nothing.
		/// </summary>
		AtjCharData GetPCData()
		{
			if (MainControl.instance != null)
			{
				return MainControl.instance.GetCharModel().char_data;
			}
			else if (FieldControl.instance != null)
			{
				return FieldControl.instance.GetPC().char_data;
			}
			return null;
		}

		/// <summary>
		/// Moves the selection marker onto the chosen row; index must be within stone_option_info.
		/// </summary>
		void SelChangeOption(short index)
		{
			selected_option = index;

			tr_selected_option.localPosition 
				= stone_option_info[(int)selected_option].transform.parent.localPosition;
		}

		/// <summary>
		/// Runs only while the input layer equals the enchant button's layer, that is, while no
		/// LayerUp from a request or effect is active. If a touch-down hits no option collider,
		/// col_touched_index keeps its older value.
		/// </summary>
		void InputProcess_to_OptionChange()
		{
			if (InputModule.layer != btn_enchant.input_layer)
				return;

			TouchData data = InputModule.SingleTouchDown();
			if (data != null)
			{
				Collider screen_col = InputModule.HitCollider(data.pos);
				
				for (short i = 0; i < col_options_sel.Length; i++)
				{
					if (col_options_sel[(int)i] == screen_col)
					{
						col_touched_index = i;
						break;
					}
				}
			}

			data = InputModule.SingleTouchUp();
			if (data != null)
			{
				Collider screen_col = InputModule.HitCollider(data.pos);
				
				// A press that moves off the row before release selects nothing.
				if (screen_col == col_options_sel[(int)col_touched_index])
				{
					SelChangeOption(col_touched_index);
				}
			}
		}

		public override void Update()
		{
			base.Update();

			switch(effect_state)
			{
				case Effect_State.None:
				{
					switch (enchant_type)
					{
						case Enchant_Type.ChangeOption:
						{
							InputProcess_to_OptionChange();
						}
						break;
					}
				}
				break;

				case Effect_State.StartEffect:
				break;

				case Effect_State.LastEffect:
				{
					if (Time.time > next_effect_time)
					{
						time_message.StartAction();

						Effect_BasicParam.Spawn("ui_blacksmith_firework_final",
						                        AssetType.Assetbundle,
						                        effect_root,
						                        effect_root,
						                        null);

						effect_state = Effect_State.None;
					}
				}
				break;
			}

			// Called every frame, but it exits early unless the character or inventory revision
			// changed.
			Check_n_Refresh();
		}

		/// <summary>
		/// Re-renders the state when the character object changes or the inventory revision moves.
		/// For example, after a character switch, revision_id becomes -1, so the next check
		/// re-renders unless the inventory revision is itself -1.
		/// </summary>
		public void Check_n_Refresh()
		{
			AtjCharData pcData = GetPCData();

			if (pcData == null)
				return;

			if (cur_character != pcData)
			{
				revision_id = -1;
				cur_character = pcData;
			}

			if (UI_Inventory.instance.Get_UI_InventoryRevisionID() == revision_id)
				return;

			revision_id = UI_Inventory.instance.Get_UI_InventoryRevisionID();

			ShowEnchantState();
		}

		/// <summary>
		/// Setting the time to now makes a LastEffect state fire on the next Update.
		/// </summary>
		public void StartEnchantEffect()
		{
			next_effect_time = Time.time;
		}

		public void SetTutorialCallback(UI_Tutorial_Actor tc)
		{
            tutorial_callback = tc;
		}

		/// <summary>
		/// True when the money covers enchant_price and at least one material slot is filled; the
		/// equip slot is not checked here.
		/// </summary>
		public bool IsReadyToEnchant()
		{
			if (enchant_price > GlobalInstanceInventoryClass.GetInstance().GetUserData().Get_Money())
			{
				return false;
			}

			bool check_flag = false;
			foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
			{
				if (mat_slot.game_item != null)
				{
					check_flag = true;
					break;
				}
			}

			return check_flag;
		}

		/// <summary>
		/// While equip_page is active, the enchant button is enabled if any material is present.
		/// Otherwise the change-option button follows the stone slot. A disabled frame is drawn
		/// with the grayscale shader.
		/// </summary>
		public void RefreshButtonState()
		{
			if (equip_page.gameObject.activeSelf)
			{
				btn_enchant.btn_enable = false;
				foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
				{
					if (mat_slot.game_item != null)
					{
						btn_enchant.btn_enable = true;
						break;
					}
				}

				if (btn_enchant.btn_enable)
				{
					enchant_frame_btn.SetShader(Shader.Find("DSCommon/UI/Basic"));
				}
				else
				{
					enchant_frame_btn.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
				}
			}
			else
			{
				btn_change_op.btn_enable = (mat_socket_slot.game_item != null);
				if (btn_change_op.btn_enable)
				{
					change_op_frame_btn.SetShader(Shader.Find("DSCommon/UI/Basic"));
				}
				else
				{
					change_op_frame_btn.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
				}
			}
		}

		/// <summary>
		/// Reports tutorial step 0 at the start and step 1 at the end, then drops the callback.
		/// Money is checked before input is locked. The request depends on the mode. On "ok", the
		/// coroutine finds the updated item, computes how far the gauge must travel, plays the
		/// material effects and waits for the gauge animation; otherwise it shows the error.
		/// </summary>
		public IEnumerator OnBtnEnchant(ButtonControl b)
		{
            if (tutorial_callback != null)
            {
                tutorial_callback.TutorialCallback(0);
            }

			if (is_fade_out)
				yield break;

			if (enchant_price > GlobalInstanceInventoryClass.GetInstance().GetUserData().Get_Money())
			{
                if (tutorial_callback != null)
                {
                    tutorial_callback.TutorialCallback(1);
                    tutorial_callback = null;
                }
                else
                {
					string message = MultiLangTable.GetString("POPUP_GOLD_SHORT_SMITH_UPGRADE_DESCRIPTION");

					UI_Popup.Spawn_NotEnoughMoney(message, UI_PremiumShop.Category_Type.Gold);
                }

				yield break;
			}

			// Blocks this panel's input during the request and effects. The failure and
			// no-material branches lower it here, and the success path lowers it inside
			// StartTargetSlotEffect.
			InputModule.LayerUp();

			JsonDic param = new JsonDic();

			if (enchant_type == Enchant_Type.Equip)
			{
				prevOp.itemUid = equip_slot.game_item.itemUid;
				prevOp.itemKindCode = equip_slot.game_item.itemUid;

				string[] Param = new string[3];
				string[] Value = new string[3];

				equip_slot.game_item.GetMainParam(Param, Value);

				prevOp.mainParam = equip_slot.game_item.mainParam;
				prevOp.socketOption1 = equip_slot.game_item.socketOption1;
				prevOp.socketOption2 = equip_slot.game_item.socketOption2;
				prevOp.socketOption3 = equip_slot.game_item.socketOption3;
				prevOp.quality = equip_slot.game_item.quality;

				prevOp.level = equip_slot.game_item.level;
				prevOp.exp = equip_slot.game_item.exp;
				prevOp.maxLevel = equip_slot.game_item.maxLevel;
				prevOp.socketCount = equip_slot.game_item.openedSocketCount;
			}

			bool mat_exists = false;
			foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
			{
				if (mat_slot.game_item != null)
				{
					mat_exists = true;
				}
			}

			if (mat_exists)
			{
				// A uid of 0 stands for an empty material slot in the request.
				long mat0_uid = (mat_slots[0].game_item != null) ? mat_slots[0].game_item.itemUid : 0;
				long mat1_uid = (mat_slots[1].game_item != null) ? mat_slots[1].game_item.itemUid : 0;
				long mat2_uid = (mat_slots[2].game_item != null) ? mat_slots[2].game_item.itemUid : 0;

				if (enchant_type == Enchant_Type.Equip)
				{
					// Items found among the guardian's items are sent with flag 0x02 and all
					// others with 0x01; both use the same request call.
					if (cur_character.GetGuardian().items.ContainsValue(equip_slot.game_item))
					{
						yield return GlobalInstanceInventoryClass.GetInstance()
							.Send_ReqEnchantGuardianItem(param,
							                             equip_slot.game_item.itemUid,
							                             mat0_uid,
							                             mat1_uid,
							                             mat2_uid,
							                             (byte)0x02);
					}
					else
					{
						yield return GlobalInstanceInventoryClass.GetInstance()
							.Send_ReqEnchantGuardianItem(param,
							                             equip_slot.game_item.itemUid,
							                             mat0_uid,
							                             mat1_uid,
							                             mat2_uid,
							                             (byte)0x01);
					}
				}
				else if (enchant_type == Enchant_Type.EnchantStone)
				{
					long target_uid = equip_slot.game_item.itemUid;
					yield return GlobalInstanceInventoryClass.GetInstance()
						.Send_ReqEnchantSocketItem(is_equip_item,
						                           parent_equip_item_uid,
						                           target_uid,
						                           mat0_uid,
						                           mat1_uid,
						                           mat2_uid,
						                           param);
				}

				// Level as shown in the slot, used below as the gauge's starting level.
				int pre_level = equip_slot.game_item.level;

				if (param.GetString("result") == "ok")
				{
					long item_uid = equip_slot.game_item.itemUid;
					AgqItem result_item = null;

					// When a parent is linked, the result is socket item 1 of the parent, which is
					// looked up in the inventory first and then in the guardian equipment.
					if (parent_equip_item_uid != 0)
					{
						AgqItem parent_item = cur_character.GetInventory().GetItem(parent_equip_item_uid);
						if (parent_item == null)
						{
							parent_item = cur_character.GetGuardian().GetEquipByUid(parent_equip_item_uid);
						}
						result_item = parent_item.GetSocketItem(1);
					}
					else
					{
						result_item = cur_character.GetInventory().GetItem(item_uid);
						if (result_item == null)
						{
							AtcGuardianData guardian = cur_character.GetGuardian();
							result_item = guardian.GetEquipByUid(item_uid);
						}
					}

					if (result_item != null)
					{
						result_item.isSelected = true;
					}

					// Whole levels gained plus the fraction reached in the current level band.
					// Example: pre_level 3, new level 5, band rows 1000 and 1500, item exp 1200
					// gives cul 500, progress 200 and rate 0.4, so the value is 2.4. With maxLevel
					// 5, the clamp cuts it to 2.
					float garrinex_value = result_item.level - pre_level;

					long prev_exp = 0;
					if (result_item.level > 0)
					{
						prev_exp = RefEnchantLevelExp.GetInstance()._table_data[result_item.GetLimitLevel(0)].exp;
					}
					long cul_exp = RefEnchantLevelExp.GetInstance()._table_data[result_item.GetLimitLevel(1)].exp;
					cul_exp = cul_exp - prev_exp;
					prev_exp = result_item.exp - prev_exp;

					if (prev_exp != 0)
					{
						float exp_rate = (float)prev_exp / (float)cul_exp;
						garrinex_value = garrinex_value + exp_rate;
					}

					if (pre_level + garrinex_value > result_item.maxLevel)
					{
						garrinex_value = result_item.maxLevel - pre_level;
					}

					Debug.Log("GarriNex VALUE : " + garrinex_value.ToString());

					SoundEffectModule.PlayFromResources("audio_common/blacksmith@upgade_begin");

					// Stackable materials are remembered so that, if the item is still below max
					// level, their remaining stock can be put back into slots after the gauge.
					List<AgqItem> used_items = new List<AgqItem>();
					for (int i = 0; i < mat_slots.Length; ++i)
					{
						if (mat_slots[i].game_item == null)
							continue;

						if (mat_slots[i].game_item.IsStackable())
						{
							used_items.Add(mat_slots[i].game_item);
						}

						// One absorb effect per filled slot, pulled toward effect_root2.
						// InitSlotEffect runs alongside it and clears the slot after one second.
						Effect_BasicParam.AsyncSpawnResult res = new Effect_BasicParam.AsyncSpawnResult();
						yield return Effect_BasicParam.Spawn("ui_itemenhance_resource_us",
						                                     AssetType.Assetbundle,
						                                     effect_mat[i],
						                                     effect_mat[i],
						                                     res);
						Effect_BasicParam mat_effect = res.effect_result;
						mat_effect.transform.localPosition = Vector3.zero;

						foreach (GravityEffect gravity in mat_effect.gravity_effect)
						{
							gravity.gravity_target = effect_root2;
						}

						StartCoroutine(InitSlotEffect(i));
					}

					// Waits for the whole gauge sequence, which also reloads the item and may
					// leave through OnBtnBack at max level.
					yield return StartCoroutine(StartTargetSlotEffect(pre_level, garrinex_value));

					AtsTlogTutorialData.PlayCostData(430, 0, 0);

					if (enchant_type == Enchant_Type.Equip)
					{
						// Refilling happens only below max level; each stackable material still in
						// the inventory goes into the next empty slot.
						if (result_item.level < result_item.maxLevel)
						{
							AtjCharData pcData = GetPCData();
							AtcStockpileData stockpile_data = pcData.GetInventory();
							foreach (AgqItem item in used_items)
							{
								if (stockpile_data.GetItem(item.itemUid) != null)
								{
									SetMaterialItem(stockpile_data.GetItem(item.itemUid));
								}
							}
						}
					}

					RefreshButtonState();
				}
				else
				{
					RefreshButtonState();
					InputModule.LayerDown();

					if (tutorial_callback == null)
					{
						UI_Popup.Spawn_CommonAlert(param.GetString("result"));
					}
				}

                if (tutorial_callback != null)
                {
                    tutorial_callback.TutorialCallback(1);
                    tutorial_callback = null;
                }
			}
			else
			{
                if (tutorial_callback != null)
                {
                    tutorial_callback.TutorialCallback(1);
                    tutorial_callback = null;
                }

				RefreshButtonState();
				InputModule.LayerDown();
			}

			yield break;
		}

		/// <summary>
		/// Marks the exit as a back-button exit before Hide reads the flag, then reopens the
		/// equipment screen.
		/// </summary>
		public void OnBtnBack()
		{
			from_back_btn = true;
			Hide();

			UI_Equip.instance.Show();
		}

		/// <summary>
		/// Opens the guide page that matches the current mode; None opens nothing.
		/// </summary>
		public void OnBtnHelp()
		{
			switch (enchant_type)
			{
				case Enchant_Type.Equip:
					UI_ContentsGuide.instance.ShowDirectGuide(1, 2, 2);
					break;
				case Enchant_Type.EnchantStone:
					UI_ContentsGuide.instance.ShowDirectGuide(1, 3, 2);
					break;
				case Enchant_Type.ChangeOption:
					UI_ContentsGuide.instance.ShowDirectGuide(1, 3, 3);
					break;
			}
		}

		/// <summary>
		/// Checks gold against open_slot_price and the stone count against the table requirement,
		/// then sends the 1-based option. On success it looks up the rerolled stone, lowers input
		/// and starts the effect, which raises input again for its own duration.
		/// </summary>
		public IEnumerator OnBtnChangeOption(ButtonControl b)
		{
			if (open_slot_price > GlobalInstanceInventoryClass.GetInstance().GetUserData().Get_Money())
			{
				string pop_text = MultiLangTable.GetString("POPUP_GOLD_SHORT_SHOP_DESCRIPTION");
				UI_Popup.Spawn_NotEnoughMoney(pop_text, UI_PremiumShop.Category_Type.Gold);
				yield break;
			}

			RefSocketOptionChange.RefSocketOptionChange_Record ref_op_change
				= RefSocketOptionChange.GetInstance().Get(equip_slot.game_item.itemKindCode,
				                                         (byte)equip_slot.game_item.socketCount);

			int has_count = GlobalInstanceInventoryClass.GetInstance().GetUserData().GetCharData().GetInventory()
								.GetItemCount(mat_socket_slot.game_item.itemUid);
			if (has_count < ref_op_change.require_item_count)
			{
				UI_Popup.Spawn_CommonAlert(MultiLangTable.GetString("UI_INVENTORY_NOT_ENOUGH_MATERIAL"));
				yield break;
			}

			InputModule.LayerUp();

			// The request and the effect use 1..3, and the effect indexes tr_option_eff and
			// stone_option_info with option_num - 1.
			short sel_option = (short)(selected_option + 1);
			JsonDic param = new JsonDic();
			yield return GlobalInstanceInventoryClass.GetInstance()
				.Send_ReqChgSocketOption(is_equip_item,
				                         parent_equip_item_uid,
				                         equip_slot.game_item.itemUid,
				                         sel_option,
				                         param);

			if (param.GetString("result") != "ok")
			{
				InputModule.LayerDown();

				UI_Popup.Spawn_CommonSendReqError(param.GetString("result"));

				yield break;
			}

			AgqItem target_item = null;

			// Guardian equipment yields its socket item 1, and an inventory parent yields the
			// same. With no parent, the stone itself is read from the inventory by its uid.
			if (is_equip_item)
			{
				AgqItem equip = GlobalInstanceInventoryClass.GetInstance().GetUserData().GetCharData().GetGuardian()
									.GetEquipByUid(parent_equip_item_uid);
				target_item = equip.GetSocketItem(1);
			}
			else
			{
				if (parent_equip_item_uid != 0)
				{
					AgqItem parent_item = GlobalInstanceInventoryClass.GetInstance().GetUserData().GetCharData().GetInventory()
											.GetItem(parent_equip_item_uid);
					target_item = parent_item.GetSocketItem(1);
				}
				else
				{
					target_item = GlobalInstanceInventoryClass.GetInstance().GetUserData().GetCharData().GetInventory()
									.GetItem(equip_slot.game_item.itemUid);
				}
			}

			InputModule.LayerDown();

			StartChangeOptionEffect((byte)sel_option, target_item);

			yield break;
		}

		public Enchant_State GetEnchantState()
		{
			return enchant_state;
		}
		
		/// <summary>
		/// InputState shows page 0 and hides page 1. ResultState re-reads the item from the
		/// inventory or guardian, leaves through OnBtnBack at max level and otherwise reloads the
		/// slot. Check_n_Refresh calls this on each revision change.
		/// </summary>
		public void ShowEnchantState()
		{
			switch (enchant_state)
			{
				case Enchant_State.InputState:
					page[0].gameObject.SetActive(true);
					page[1].gameObject.SetActive(false);
					break;
				case Enchant_State.ResultState:
					AgqItem new_game_item = null;
					
					AtcStockpileData stockpile = cur_character.GetInventory();
					new_game_item = stockpile.GetItem(equip_slot.game_item.itemUid);
					if(new_game_item == null)
					{
						AtcGuardianData guardian = cur_character.GetGuardian();
						new_game_item = guardian.GetEquipByUid(equip_slot.game_item.itemUid);
					}
					
					if (new_game_item.level == new_game_item.maxLevel)
					{
						OnBtnBack();
					}
					else
					{
						SetEquipmentItem(new_game_item);
					}
					break;
			}

			CheckButtonState();
		}
		
		/// <summary>
		/// Switches to the result state and renders it at once.
		/// </summary>
		public void OnFadeScreenEffect()
		{
			enchant_state = Enchant_State.ResultState;
			ShowEnchantState();
		}

		/// <summary>
		/// A different uid than the current slot item drops the parent link, so for a new item
		/// SetParentEquipItemUID must be called after this method. The method fills cost, labels
		/// and gauge, registers the item with the forge box and empties the material slots.
		/// </summary>
		public void SetEquipmentItem(AgqItem game_item)
		{
			if (null == equip_slot.game_item || equip_slot.game_item.itemUid != game_item.itemUid)
			{
				parent_equip_item_uid = 0;
				is_equip_item = false;
			}

			equip_slot.Setup(game_item);
			equip_slot.btn_cancel.gameObject.SetActive(false);
			cost_part.gameObject.SetActive(true);

			exp_gauge_deco.gameObject.SetActive(false);

			enchant_cost.SetText("-");

			// In ChangeOption, the requirement comes from the table keyed by kind code and socket
			// count. The stone slot shows "0/N" in red until SetSocketStone fills it.
			if (enchant_type == Enchant_Type.ChangeOption)
			{
				RefSocketOptionChange.RefSocketOptionChange_Record ref_op_change
					= RefSocketOptionChange.GetInstance().Get(game_item.itemKindCode, (byte)game_item.socketCount);

				mat_socket_slot.MakeEmpty();
				mat_socket_slot.board.SetTexture(tex_empty_slot);

				btn_change_op.btn_enable = false;
				change_op_frame_btn.SetShader(Shader.Find("DSCommon/UI/Grayscale"));

				if (ref_op_change != null)
				{
					mat_socket_slot.stock_count.gameObject.SetActive(true);
					mat_socket_slot.stock_count.SetText(string.Format("0/{0}", ref_op_change.require_item_count));
					mat_socket_slot.stock_count.SetColor(Color.red);

					open_slot_price = (int)ref_op_change.cost;
					open_slot_cost.SetText(open_slot_price.ToString("N0"));
				}
				else
				{
                    open_slot_cost.SetText(open_slot_price.ToString("-"));
				}

				// Looks up the inventory item with the fixed uid 80000 and, if present, loads it
				// as the stone.
				AgqItem socket_stone_item = cur_character.GetInventory().GetItem((long)80000);
				if (socket_stone_item != null)
				{
					SetSocketStone(socket_stone_item);
				}
			}
			else
			{
				// In the other modes, the open-slot cost is keyed by kind code and grade instead.
				RefSocketSlotOpenCost.RefSocketSlotOpenCost_Record ref_soc_open_cost
					= RefSocketSlotOpenCost.GetInstance().Get(game_item.itemKindCode, (byte)game_item.grade);

				if (ref_soc_open_cost != null)
				{
					open_slot_price = (int)ref_soc_open_cost.cost;
					open_slot_cost.SetText(open_slot_price.ToString("N0"));
				}
				else
				{
					open_slot_cost.SetText(open_slot_price.ToString("-"));
				}
			}

			equip_item_name.SetText(game_item.GetName());

			Color itemGradeColor;
			// Grades 2, 3 and 4 have their own colours; every other grade is white.
			switch (game_item.grade)
			{
				default:
					itemGradeColor = Color.white;
					break;
				case 2:
					itemGradeColor = new Color(0.03f, 0.47f, 1.0f);
					break;
				case 3:
					itemGradeColor = new Color(0.96f, 0.86f, 0.03f);
					break;
				case 4:
					itemGradeColor = new Color(0.99f, 0.27f, 0.02f);
					break;
			}
			equip_item_name.SetColor(itemGradeColor);

			// Items of group 25 show their stone option lines and hide the equipment stats; every
			// other group shows the main parameters.
			if (equip_slot.game_item.item_group == 25)
			{
				#region Stone Type Equipment

				equip_info_root.gameObject.SetActive(false);

				equip_item_grade.SetText(RefGameText.GetName(equip_slot.game_item.itemKindCode));
				equip_item_quality.gameObject.SetActive(false);

				// Options 1..3 map to labels 0..2, and a missing option hides its label.
				for (int i = 1; i <= 3; ++i)
				{
					AgqEquipOption opt = equip_slot.game_item.GetEquipOption(i);
					if (null == opt)
					{
						stone_option_info[i - 1].gameObject.SetActive(false);
					}
					else
					{
						TextLabel.TextBlock[] blocks = opt.GetOptionString((short)equip_slot.game_item.level, false);
						stone_option_info[i - 1].gameObject.SetActive(true);
						stone_option_info[i - 1].SetTextBlocks(blocks);
					}
				}

				#endregion
			}
			else
			{
				#region Weapon Armor

				equip_info_root.gameObject.SetActive(true);

				foreach (TextLabel label in stone_option_info)
				{
					label.gameObject.SetActive(false);
				}

				string[] param = new string[3];
				string[] value = new string[3];
				string[] add_value = new string[3];
				game_item.GetMainParam(param, value, add_value);

				equip_item_name.SetText(game_item.GetName());
				equip_item_grade.SetText(game_item.GetGradeLabel());
				equip_item_quality.gameObject.SetActive(true);
				equip_item_quality.SetText(game_item.GetQualityLabel());

				// The first value always gets a "+" prefix. The second and third values and all
				// add-values are blanked when they are empty.
				equip_item_param_1.SetText(param[0]);
				equip_item_param_1_value.SetText(string.Format(" +{0}", value[0]));

				if (add_value[0].Length > 0)
				{
					equip_item_param_1_value_add.SetText(string.Format(" +{0}", add_value[0]));
				}
				else
				{
					equip_item_param_1_value_add.SetText(string.Empty);
				}

				equip_item_param_2.SetText(param[1]);

				if (value[1].Length > 0)
				{
					equip_item_param_2_value.SetText(string.Format(" +{0}", value[1]));
				}
				else
				{
					equip_item_param_2_value.SetText(string.Empty);
				}

				if (add_value[1].Length > 0)
				{
					equip_item_param_2_value_add.SetText(string.Format(" +{0}", add_value[1]));
				}
				else
				{
					equip_item_param_2_value_add.SetText(string.Empty);
				}

				equip_item_param_3.SetText(param[2]);

				if (value[2].Length > 0)
				{
					equip_item_param_3_value.SetText(string.Format(" +{0}", value[2]));
				}
				else
				{
					equip_item_param_3_value.SetText(string.Empty);
				}

				if (add_value[2].Length > 0)
				{
					equip_item_param_3_value_add.SetText(string.Format(" +{0}", add_value[2]));
				}
				else
				{
					equip_item_param_3_value_add.SetText(string.Empty);
				}

				equip_item_class.SetText(AgqItem.GetJobLabel(game_item.torInfo.bTriry));
				equip_part.SetText(AgqItem.GetPartLabel(game_item.torInfo.nEquip));

				#endregion
			}

			equip_item_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_LEVEL", game_item.level, game_item.maxLevel));

			// The gauge shows progress inside the current level band. For example, band rows 1000
			// and 1500 with exp 1200 give 200/500 = 0.4. An item at max level shows a full main
			// gauge and an empty deco gauge.
			if (equip_slot.game_item.level < equip_slot.game_item.maxLevel)
			{
				long prev_exp = 0;
				if (equip_slot.game_item.level > 0)
				{
					prev_exp = RefEnchantLevelExp.GetInstance()._table_data[equip_slot.game_item.GetLimitLevel(0)].exp;
				}
				long cul_exp = RefEnchantLevelExp.GetInstance()._table_data[equip_slot.game_item.GetLimitLevel(1)].exp;
				cul_exp = cul_exp - prev_exp;
				prev_exp = equip_slot.game_item.exp - prev_exp;

				if (prev_exp == 0)
				{
					exp_gauge.SetGaugeNow(0f);
					exp_gauge_deco.SetGaugeNow(0f);
				}
				else
				{
					float cur_gauge = (float)prev_exp / (float)cul_exp;
					exp_gauge.SetGaugeNow(cur_gauge);
					exp_gauge_deco.SetGaugeNow(cur_gauge);
				}
			}
			else
			{
				exp_gauge.SetGaugeNow(1f);

				exp_gauge_deco.SetGaugeNow(0f);
			}

			bool add_item = UI_ForgeItemBox.instance.AddSelectedItem(game_item.itemUid);

			// Choosing an item drops any previous materials together with their forge box
			// selections.
			ClearMaterialSlots();

			CheckButtonState();
			RefreshButtonState();
		}

		/// <summary>
		/// Places the item in the first empty slot, numbered from 1 as in _Show, and only if the
		/// forge box accepts the selection. One call fills at most one slot; when all slots are
		/// full, only the cost and buttons are recomputed.
		/// </summary>
		public void SetMaterialItem(AgqItem game_item)
		{
			int slot_index = 1;
			foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
			{
				if (mat_slot.game_item == null)
				{
                    if (UI_ForgeItemBox.instance.AddSelectedItem(game_item.itemUid))
                    {
                        mat_slot.SetSlotInfo(slot_index, UI_Enchant_MatSlot.Parent_Type.Enchant);
                        mat_slot.Setup(game_item);
                    }

					break;
				}
				++slot_index;
			}

			CalcEnchantCost();
			CheckButtonState();
			RefreshButtonState();
		}

		/// <summary>
		/// Only items of group 23 are accepted; any other non-null item leaves the slot as it was
		/// but still refreshes the buttons. The button is enabled when the inventory count reaches
		/// the table requirement, shown as "count/required".
		/// </summary>
		public void SetSocketStone(AgqItem game_item)
		{
			if (game_item != null)
			{
				if (game_item.item_group == 23)
				{
					RefSocketOptionChange.RefSocketOptionChange_Record ref_op_change
						= RefSocketOptionChange.GetInstance().Get(equip_slot.game_item.itemKindCode, (byte)equip_slot.game_item.socketCount);

					if (ref_op_change != null)
					{
						mat_socket_slot.Setup(game_item);

						int has_count = cur_character.GetInventory().GetItemCount(game_item.itemUid);
						if (has_count >= ref_op_change.require_item_count)
						{
							mat_socket_slot.stock_count.SetColor(Color.white);

							btn_change_op.btn_enable = true;
							change_op_frame_btn.SetShader(Shader.Find("DSCommon/UI/Basic"));
						}
						else
						{
							mat_socket_slot.stock_count.SetColor(Color.red);

							btn_change_op.btn_enable = false;
							change_op_frame_btn.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
						}

						mat_socket_slot.stock_count.gameObject.SetActive(true);
						mat_socket_slot.stock_count.SetText(string.Format("{0}/{1}",
						                                                   has_count,
						                                                   ref_op_change.require_item_count)
						                                     );
					}
					else
					{
						mat_socket_slot.MakeEmpty();
						mat_socket_slot.stock_count.SetColor(Color.red);

						btn_change_op.btn_enable = false;
						change_op_frame_btn.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
					}
				}
			}
			else
			{
				mat_socket_slot.MakeEmpty();
			}

			CheckButtonState();
			RefreshButtonState();
		}

		/// <summary>
		/// True only when the equip slot and every material slot are filled.
		/// </summary>
		public bool IsFullSlot()
		{
			if (equip_slot.game_item == null)
				return false;

			foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
			{
				if (mat_slot.game_item == null)
					return false;
			}

			return true;
		}

		public bool IsSetEquipmentItem()
		{
			if (equip_slot.game_item != null)
				return true;

			return false;
		}

		public bool IsSetMagicStoneItem()
		{
			foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
			{
				if (mat_slot.game_item != null)
					return true;
			}
			return false;
		}

		public bool IsSetSocketStoneItem()
		{
			if (mat_socket_slot.game_item != null)
				return true;

			return false;
		}

		/// <summary>
		/// Releases the forge box selection of each filled slot before emptying it, so the box does
		/// not keep items marked.
		/// </summary>
		public void ClearMaterialSlots()
		{
			foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
			{
				if (mat_slot.game_item != null)
				{
					UI_ForgeItemBox.instance.DelSelectedItem(mat_slot.game_item.itemUid);
				}

				mat_slot.MakeEmpty();
			}
		}

		/// <summary>
		/// Packs the materials to the front while keeping their order; for example, [A, empty, C]
		/// becomes [A, C, empty].
		/// </summary>
		public void ArrangeMaterialSlots()
		{
			List<AgqItem> items = new List<AgqItem>();
			foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
			{
				if (mat_slot.game_item != null)
				{
					items.Add(mat_slot.game_item);
					
					UI_ForgeItemBox.instance.DelSelectedItem(mat_slot.game_item.itemUid);
				}
				mat_slot.MakeEmpty();
			}

			foreach (AgqItem item in items)
			{
				SetMaterialItem(item);
			}

			RefreshButtonState();
		}

		/// <summary>
		/// In Equip mode, a cost is charged only below max level. Materials with itemType 1 pay
		/// (money + exp) × fee constant and others pay money × fee constant, with the guild
		/// discount percent applied when that patch is active. The other modes always pay (exp +
		/// money) × constant. The total is rounded to nearest, then reduced by the guild buff
		/// record if one is active.
		/// </summary>
		public void CalcEnchantCost()
		{
			enchant_price = 0;

			double total_price = 0;

			if (enchant_type == Enchant_Type.Equip)
			{
				if (equip_slot.game_item != null)
				{
					if (equip_slot.game_item.level < equip_slot.game_item.maxLevel)
					{
						foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
						{
							AgqItem mat_slot_game_item = mat_slot.game_item;
							if (mat_slot_game_item != null)
							{
								if (mat_slot_game_item.itemType == 1)
								{
									// Guardian Material Item
									total_price += (mat_slot_game_item.torInfo.money + mat_slot_game_item.exp)
										* ConstTable.GetInstance().GetValue("item_enchant_fee_const");
								}
								else
								{
									// General Material Item
									total_price += mat_slot_game_item.torInfo.money 
										* ConstTable.GetInstance().GetValue("item_enchant_fee_const");
								}
							}
						}
					}
				}

				if (GarriNex.SandBox.VersionConfig.IsPatchApplied("guild_system"))
				{
					total_price -= total_price * UI_Guild.GetEquipEnchantCostDiscountPercent() / 100.0;
				}
			}
			else
			{
				foreach (UI_Enchant_MatSlot mat_slot in mat_slots)
				{
					if (mat_slot.game_item != null)
					{
						total_price += ((double)mat_slot.game_item.exp + (double)mat_slot.game_item.torInfo.money) 
							* ConstTable.GetInstance().GetValue("item_enchant_fee_const");
					}
				}
			}

			// Example: constant 0.1 and two materials, money 1000 (general) and money 2000 with
			// exp 500 (type 1), give 100 + 250 = 350. A 10% guild discount makes 315, and a buff
			// attr_param1 of 20 then removes (int)63, leaving 252.
			enchant_price = (int)(total_price + 0.5);

			if (GarriNex.SandBox.VersionConfig.IsPatchApplied("guild_system"))
			{
				RefGuildBuff.RefGuildBuff_Record uf_rec = UI_Guild.SandBoxGuild.GetGuildBuffActiveRef(5, 0);
				
				if ( uf_rec != null )
				{
					enchant_price = enchant_price - (int)(((float)uf_rec.attr_param1 / (float)100) * enchant_price);
				}
			}
			enchant_cost.SetText(enchant_price.ToString());
		}

		/// <summary>
		/// With an item and materials, the enchant collider is enabled and drawn blue while below
		/// max level, and the forge box is limited to the item's group. With an item but no
		/// materials, the button is drawn off and the cost row is shown. With no item, the cost is
		/// reset, the button disabled and the box filter reset to (0, 0).
		/// </summary>
		public void CheckButtonState()
		{
			if (equip_slot.game_item != null)
			{
				if (IsSetMagicStoneItem())
				{
					if (equip_slot.game_item.level < equip_slot.game_item.maxLevel)
					{
						btn_enchant.col.enabled = true;
						enchant_frame_btn.SetTexture(smithy_button_blue);
					}
					
					UI_ForgeItemBox.instance.SetActivate_OnlyThisType(equip_slot.game_item.item_group, -1);
					UI_ForgeItemBox.instance.OnSameSlotSelClicked();
				}
				else
				{
					enchant_frame_btn.SetTexture(smithy_button_off);
					
					if(enchant_type == Enchant_Type.Equip)
					{
						UI_ForgeItemBox.instance.SetActivate_OnlyThisType(equip_slot.game_item.item_group, -1);
						
						UI_ForgeItemBox.instance.OnSameSlotSelClicked();
					}
					
					cost_root.gameObject.SetActive(true);
				}
			}
			else
			{
				enchant_cost.SetText("0");
				cost_root.gameObject.SetActive(false);

				btn_enchant.col.enabled = false;
				enchant_frame_btn.SetTexture(smithy_button_off);
				
				UI_ForgeItemBox.instance.SetActivate_OnlyThisType(0, 0);
			}
		}

		/// <summary>
		/// Plays the charge effect, then fills the gauge one level per pass. Example with 2.4: the
		/// first pass targets 1, adds a level and resets to 0, leaving 1.4. The second pass does
		/// the same, leaving 0.4. The third pass stops at 0.4, and the value drops below 0, ending
		/// the loop. Afterwards the item is reloaded and shown.
		/// </summary>
		IEnumerator StartTargetSlotEffect(int pre_level, float garrinex_value)
		{
			#region Complete Effect
			Coroutine cc = Effect_BasicParam.Spawn("ui_itemenhance_targetkeep01_us",
												   AssetType.Assetbundle,
												   effect_root2,
												   effect_root2,
												   null);

			UI_ForgeItemBox.instance.ShowSlotitemOpValue(equip_slot.game_item.itemUid, false);
			yield return new WaitForSeconds(1.6f);

			Effect_BasicParam.AsyncSpawnResult res = new Effect_BasicParam.AsyncSpawnResult();
			yield return Effect_BasicParam.Spawn("ui_itemenhance_targetkeep02_us",
												 AssetType.Assetbundle,
												 effect_root2,
												 effect_root2,
												 res);
			Effect_BasicParam ef = res.effect_result;
			#endregion

			#region Start Complete Effect Animation
			exp_gauge_deco.gameObject.SetActive(true);

			if (garrinex_value > 0)
			{
				// Speed grows with the distance to travel; for example, 2.4 gives 8.
				exp_gauge.speed = garrinex_value * 10 / 3;

				exp_gauge_deco.speed = exp_gauge.speed;
			}
			else
			{
				exp_gauge.speed = 10;
				exp_gauge_deco.speed = 10;
			}
			exp_gauge.update_type = SpriteGauge.UpdateType.Normal;
			exp_gauge_deco.update_type = SpriteGauge.UpdateType.Normal;

			while (garrinex_value > 0f)
			{
				float target_gauge = (garrinex_value >= 1f) ? 1f : garrinex_value;

				exp_gauge.target_gauge = target_gauge;
				exp_gauge_deco.target_gauge = target_gauge;

				// Waits frame by frame until the gauge reaches its target or overshoots 1.
				while (true)
				{
					yield return 0;

					if (exp_gauge.cur_gauge > 1f)
						break;

					if (exp_gauge.cur_gauge == exp_gauge.target_gauge)
						break;
				}

				if (target_gauge == 1f)
				{
					pre_level = pre_level + 1;
					equip_item_level.SetText(string.Format("{0}/{1}",
											 pre_level,
											 equip_slot.game_item.maxLevel));

					if ((garrinex_value - 1f) > 0f)
					{
						exp_gauge.cur_gauge = 0f;
						exp_gauge_deco.cur_gauge = 0f;
					}
				}

				garrinex_value = garrinex_value - 1;
				// The direct mode with speed 5 applies only when exactly one full level remains
				// after the subtraction.
				if (garrinex_value == 1f)
				{
					exp_gauge.update_type = SpriteGauge.UpdateType.Direct;
					exp_gauge.speed = 5;

					exp_gauge_deco.update_type = SpriteGauge.UpdateType.Direct;
					exp_gauge_deco.speed = 5;
				}
			}
			Destroy(ef.gameObject);
			#endregion

			#region Item GarriNex Effect
			Effect_BasicParam.Spawn("ui_itemenhance_target_complete_us",
									AssetType.Assetbundle,
									effect_root2,
									effect_root2,
									null);

			SoundEffectModule.PlayFromResources("audio_common/blacksmith@upgade_complete");

			yield return new WaitForSeconds(0.6f);
			#endregion

			#region Start Item Slot Option Highlight
			Effect_BasicParam.Spawn("ui_icon_shining_us",
			                        AssetType.Assetbundle,
			                        equip_slot.board.transform,
			                        equip_slot.board.transform,
			                        null);

			equip_item_param_1_value_add.gameObject.GetComponent<Animation>().Play();
			equip_item_param_2_value_add.gameObject.GetComponent<Animation>().Play();
			equip_item_param_3_value_add.gameObject.GetComponent<Animation>().Play();

			// Releases the input lock taken in OnBtnEnchant, before the result item is reloaded.
			InputModule.LayerDown();

			UI_ForgeItemBox.instance.ShowSlotitemOpValue(equip_slot.game_item.itemUid, true);
			#endregion

			#region Result Modified Game Item
			AgqItem new_game_item = null;
			AgqItem new_game_itemex = null;

			if (parent_equip_item_uid != 0)
			{
				new_game_itemex = cur_character.GetInventory().GetItem(parent_equip_item_uid);
				if (new_game_itemex == null)
				{
					new_game_itemex = cur_character.GetGuardian().GetEquipByUid(parent_equip_item_uid);
				}
				new_game_item = new_game_itemex.GetSocketItem(1);
			}
			else
			{
				new_game_item = cur_character.GetInventory().GetItem(equip_slot.game_item.itemUid);
				if (new_game_item == null)
				{
					AtcGuardianData guardian = cur_character.GetGuardian();
					new_game_item = guardian.GetEquipByUid(equip_slot.game_item.itemUid);
				}
			}

			// At max level, the finish effect plays, the item reloads, stone option labels animate
			// in EnchantStone, and after 1.1 seconds the panel leaves through OnBtnBack.
			if (new_game_item.level == new_game_item.maxLevel)
			{
				yield return Effect_BasicParam.Spawn("ui_enhancebar_finish",
				                                     AssetType.Assetbundle,
				                                     exp_gauge.transform,
				                                     exp_gauge.transform,
				                                     null);

				yield return new WaitForSeconds(0.5f);

				exp_gauge_deco.gameObject.SetActive(false);
				SetEquipmentItem(new_game_item);

				if (enchant_type == Enchant_Type.EnchantStone)
				{
					TextLabel[] stones = stone_option_info;
					foreach (TextLabel label in stones)
					{
						if (label.gameObject.activeSelf)
						{
							label.gameObject.GetComponent<Animation>().Play();
						}
					}
				}

				yield return new WaitForSeconds(1.1f);

				OnBtnBack();
			}
			else
			{
				exp_gauge_deco.gameObject.SetActive(false);
				SetEquipmentItem(new_game_item);

				if (enchant_type == Enchant_Type.Equip)
				{
					AgqItem next_used_item = cur_character.GetInventory().GetItem(used_equip_material_item_uid);
					if (next_used_item != null)
					{
						SetMaterialItem(next_used_item);
					}
				}
				else if (enchant_type == Enchant_Type.EnchantStone)
				{
					TextLabel[] stones = stone_option_info;
					foreach (TextLabel label in stones)
					{
						if (label.gameObject.activeSelf)
						{
							label.gameObject.GetComponent<Animation>().Play();
						}
					}
				}
			}
			#endregion

			yield break;
		}

		IEnumerator InitSlotEffect(int slot_index)
		{
			yield return new WaitForSeconds(1.0f);

			if (enchant_type == Enchant_Type.Equip)
			{
				// For Equip, a stack of which the bag still holds more than one stays in the slot
				// and shows the bag's count. Any other material slot is emptied and its forge-box
				// selection released, so the leftover stock can be put back after the gauge.
				int count = cur_character.GetInventory().GetItemCount(mat_slots[slot_index].game_item.itemUid);
				if (count > 1)
				{
					mat_slots[slot_index].stock_count.SetText(count.ToString());
				}
				else
				{
					UI_ForgeItemBox.instance.DelSelectedItem(mat_slots[slot_index].game_item.itemUid);
					mat_slots[slot_index].MakeEmpty();
				}
			}
			else
			{
				// In modes other than Equip, every material slot is emptied outright.
				mat_slots[slot_index].MakeEmpty();
			}

			// Releases the forge box revision lock after each slot is handled.
			UI_ForgeItemBox.instance.SetRevisonLock(false);
			
			SoundEffectModule.PlayFromResources("audio_common/blacksmith@disassemble_amor");
			
			yield break;
		}

		/// <summary>
		/// SetEquipmentItem resets these when the item changes, so this call must follow it.
		/// </summary>
		public void SetParentEquipItemUID(long item_uid, bool is_equip)
		{
			parent_equip_item_uid = item_uid;
			is_equip_item = is_equip;
		}

		public Enchant_Type GetEnchantType()
		{
			return enchant_type;
		}

		/// <summary>
		/// Stores the result item for the coroutine, which shows it partway through the effect.
		/// </summary>
		public void StartChangeOptionEffect(byte option_num, AgqItem result_item)
		{
			change_op_result_item = result_item;
			
			StartCoroutine(_StartChangeOptionEffect(option_num));
		}

		/// <summary>
		/// Locks input, sends a particle from the stone slot to the chosen row, plays the rune
		/// effect there, then shows the rerolled item and animates that option's label. option_num
		/// must be 1..3, since it indexes arrays with option_num - 1.
		/// </summary>
		IEnumerator _StartChangeOptionEffect(byte option_num)
		{
			InputModule.LayerUp();

			#region Play Socket Option Change Effect
			Effect_BasicParam.AsyncSpawnResult res0 = new Effect_BasicParam.AsyncSpawnResult();
			yield return Effect_BasicParam.Spawn("ui_soket_optionchange",
			                                     AssetType.Assetbundle,
			                                     mat_socket_slot.transform,
			                                     mat_socket_slot.transform,
			                                     res0);
			Effect_BasicParam effect_particle = res0.effect_result;
			effect_particle.SetGravityEffectTarget(tr_option_eff[option_num - 1].transform);

			yield return new WaitForSeconds(0.5f);

			yield return Effect_BasicParam.Spawn("ui_rune_unleash",
			                                     AssetType.Assetbundle,
			                                     tr_option_eff[option_num - 1].transform,
			                                     tr_option_eff[option_num - 1].transform,
			                                     res0);

			yield return new WaitForSeconds(0.5f);

			SetEquipmentItem(change_op_result_item);

			yield return new WaitForSeconds(1.3f);

			stone_option_info[option_num - 1].gameObject.GetComponent<Animation>().Play();

			yield return new WaitForSeconds(0.5f);
			#endregion

			InputModule.LayerDown();

			yield break;
		}
	}
}
