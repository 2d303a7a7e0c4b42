/*
 * Shows the current character's equipped items in a row of slots and opens an item description or
 * a stats panel for the tapped slot. Each frame, Update handles touches only while the panel's
 * captured input layer is active, then polls the equipment revision so the slots are rebuilt only
 * when the equipment changes. A tap is a press and release on the same slot collider, and it
 * toggles the selection stored in cur_slot. The socket, enchant and unequip buttons act on
 * cur_slot and may send the item on to the inventory, the forge box or the server. The singleton
 * is built lazily from a prefab and stays hidden until Show; after Hide's fade-out ends, OnFadeEnd
 * deactivates the panel and may pass a recorded item to the blacksmith.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.Field;
using GarriNex.Popup;
using A;
using CharacterData = A.PlayerCharacter;
using EquipmentSet = A.CharacterItems;
using GameItem = A.GameItem;

namespace GarriNex.MainUI
{
    public class UI_Equip : PopupPanel
    {
        /// <summary>
        /// Slot order follows the equipment keys minus one. Show puts the last entry into the
        /// stats-open state, and RefreshEquips leaves that entry out when clearing slots.
        /// </summary>
        public UI_Equip_ItemSlot[] equip_only_slots;

        public UI_Equip_ItemSlot[] slots
        {
            get { return equip_only_slots; }
        }

        public Vector3[] desc_pos;

        /// <summary>
        /// ProcessInput reads only the first entry, as the local position of item_desc.
        /// </summary>
        public Vector3[] equip_only_desc_poses;

        public UI_Equip_ItemDesc item_desc = null;
        public UI_Equip_StatDesc stat_desc = null;

        public ButtonControl btn_socket_manage;
        public ButtonControl btn_unequip;
        public ButtonControl btn_enchant;

        /// <summary>
        /// down_slot is the slot pressed in the current touch, and cur_slot is the selected slot
        /// whose panel is open. Both are null when there is nothing to track.
        /// </summary>
        UI_Equip_ItemSlot down_slot = null;
        UI_Equip_ItemSlot cur_slot = null;

        UI_Select_Skill_Item down_skill_slot = null;
        UI_Select_Skill_Item cur_skill_slot = null;

        CharacterData cur_character = null;
        EquipmentSet cur_equips = null;
        /// <summary>
        /// The equipment revision last drawn into the slots. -1 never matches, so it forces the
        /// next Check_n_Refresh to rebuild.
        /// </summary>
        int revision_id;

        /// <summary>
        /// The uid of an item to hand to the blacksmith once the fade-out finishes. 0 means there
        /// is none.
        /// </summary>
        long post_selected_item_uid = 0;

        /// <summary>
        /// The input layer captured in Show. Touches are handled only while InputModule.layer still
        /// equals it, so anything on another layer blocks this panel.
        /// </summary>
        int cur_layer = 0;

        public override void Update()
        {
            base.Update();

            if (cur_layer == InputModule.layer)
                ProcessInput();

            // This runs even while input is blocked, so the slots stay current behind popups.
            Check_n_Refresh();
        }

        void ProcessInput()
        {
            // Touches are ignored while any of these modal popups is visible.
            if (!UI_Popup.instance.gameObject.activeSelf
             && !UI_Popup_Buy.instance.gameObject.activeSelf
             && !UI_OpenChest.instance.gameObject.activeSelf
			 && !UI_Popup_StackCount.instance.gameObject.activeSelf)
            {
                TouchData td = InputModule.SingleTouchDown();
                if (td != null)
                {
                    Collider hit = InputModule.HitCollider(td.pos);
                    if (hit != null)
                    {
                        down_slot = FindSlot(hit);
                        if (down_slot != null)
                            down_slot.OnDown();
                    }
                }

                td = InputModule.SingleTouchUp();
                if (td != null)
                {
                    Collider hit = InputModule.HitCollider(td.pos);

                    if (down_slot != null)
                    {
                        if (hit != null)
                        {
                            // The release counts as a tap only if it lands on the same collider
                            // that was pressed.
                            if (down_slot.col == hit)
                            {
                                // When a different slot is tapped, both panels are hidden and the
                                // previous slot goes back to its resting state before the new slot
                                // opens.
                                if (down_slot != cur_slot)
                                {
                                    stat_desc.gameObject.SetActive(false);
                                    item_desc.gameObject.SetActive(false);

                                    if (cur_slot != null)
                                    {
                                        if (cur_slot.IsStatClose())
                                        {
                                            cur_slot.MakeStatOpen();
                                        }
                                        else if (cur_slot.IsNormal())
                                        {
                                            cur_slot.OnDeselected();
                                        }
                                    }

                                    item_desc.transform.localPosition = equip_only_desc_poses[0];

                                    // A normal slot opens the item description. A slot in the
                                    // stats-open state shows the stats panel and switches to
                                    // stats-close, so stats-close means the panel is visible.
                                    if (down_slot.IsNormal())
                                    {
                                        item_desc.Setup(down_slot);
                                        item_desc.gameObject.SetActive(true);
                                        // SetFadeOut first puts the panel into its faded state, so
                                        // FadeIn always plays from the start.
                                        item_desc.SetFadeOut();
                                        item_desc.FadeIn();
                                        down_slot.OnSelected();
                                    }
                                    else if (down_slot.IsStatOpen())
                                    {
                                        stat_desc.gameObject.SetActive(true);
                                        stat_desc.Setup();
                                        stat_desc.SetFadeOut();
                                        stat_desc.FadeIn();
                                        down_slot.MakeStatClose();
                                    }

                                    cur_slot = down_slot;
                                }
                                else if (down_slot != null)
                                {
                                    // Tapping the selected slot again closes its panel and clears
                                    // the selection.
                                    if (cur_slot.IsNormal())
                                    {
                                        cur_slot.OnDeselected();
                                        item_desc.FadeOut();
                                        cur_slot = null;
                                    }
                                    else if (cur_slot.IsStatClose())
                                    {
                                        cur_slot.MakeStatOpen();
                                        stat_desc.FadeOut();
                                        cur_slot = null;
                                    }
                                }
                            }
                        }

                        // Any touch-up releases the pressed slot, even if it lands elsewhere or on
                        // nothing.
                        down_slot.OnUp();
                        down_slot = null;
                    }
                }
            }
        }

        /// <summary>
        /// Closes whichever panel belongs to the selected slot, using fades, and restores the stats
        /// slot to stats-open.
        /// </summary>
        public void ClearSelection()
        {
            if (cur_slot != null)
            {
                if (cur_slot.IsNormal())
                {
                    item_desc.FadeOut();
                    cur_slot.OnDeselected();
                }
                else if (cur_slot.IsStatClose())
                {
                    cur_slot.MakeStatOpen();
                    stat_desc.FadeOut();
                }

                cur_slot.OnDeselected();
                cur_slot = null;
            }
        }

        /// <summary>
        /// A linear search over the slots. It skips null and empty slots and returns null when no
        /// equipped item has this uid.
        /// </summary>
        public UI_Equip_ItemSlot FindSlot(long uid)
        {
            foreach (UI_Equip_ItemSlot slot in slots)
            {
                if (slot != null)
                {
                    if (slot.game_item != null)
                    {
                        if (slot.game_item.uid == uid)
                            return slot;
                    }
                }
            }

            return null;
        }

        UI_Equip_ItemSlot FindSlot(Collider col)
        {
            foreach (UI_Equip_ItemSlot slot in slots)
            {
                if (slot != null)
                {
                    if (slot.col == col)
                        return slot;
                }
            }

            return null;
        }

        /// <summary>
        /// This needs cur_slot and its item to be non-null. Socket 1 decides the path. If it is
        /// empty, the item goes to the forge with a change_socket job. If it is filled, the socket
        /// manage popup opens from the inventory, or the forge switches to socket_manage.
        /// </summary>
        void OnBtnSocketManage(ButtonControl b)
        {
            GameItem itm = cur_slot.game_item.GetSocketItem((short)1);

            if (itm == null)
            {
                if (UI_Inventory.instance.gameObject.activeSelf)
                {
                    // From the inventory, the uid is stored and used later by OnFadeEnd after the
                    // swipe to the blacksmith.
                    post_selected_item_uid = cur_slot.game_item.uid;

                    UI_ForgeItemBox.instance.SetPresetPosetSelectJob(UI_ForgeItemBox.PostJobType.change_socket);

                    BgManager.instance.ForceSwipe(SectionPos.Blacksmith);

                    UI_Inventory.instance.OnBtnClose(b);
                }
                else if (UI_ForgeItemBox.IsVisible())
                {
                    UI_ItemSlot slot = UI_ForgeItemBox.instance.FindItemSlot(cur_slot.game_item.uid);

                    UI_ForgeItemBox.instance.SetPresetPosetSelectJob(UI_ForgeItemBox.PostJobType.change_socket);

                    UI_ForgeItemBox.instance.OnSlotSelChanged(slot);
                }
                // Hide runs only on the empty-socket path, so the fade-out can hand over the
                // stored uid.
                Hide();
            }
            else if (UI_Inventory.instance.gameObject.activeSelf)
            {
                UI_Popup_SocketManage.instance.Show(cur_slot.game_item);
            }
            else if (UI_ForgeItemBox.IsVisible())
            {
                UI_ItemSlot slot = UI_ForgeItemBox.instance.FindItemSlot(cur_slot.game_item.uid);

                UI_ForgeItemBox.instance.SetPresetPosetSelectJob(UI_ForgeItemBox.PostJobType.socket_manage);

                UI_ForgeItemBox.instance.OnSlotSelChanged(slot);
            }
        }

        void OnBtnEnchant(ButtonControl b)
        {
            // Once enchant_count has reached upgrade_limit, only a warning appears. For example,
            // with a limit of 10 and 10 enchants, nothing else happens.
            if (cur_slot.game_item.enchant_count >= cur_slot.game_item.upgrade_limit)
            {
                UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("POPUP_SMITH_UPGRADE_LIMIT_DESCRIPTION"));
                return;
            }

            if (UI_Inventory.instance.gameObject.activeSelf)
            {
                post_selected_item_uid = cur_slot.game_item.uid;

                UI_ForgeItemBox.instance.SetPresetPosetSelectJob(UI_ForgeItemBox.PostJobType.enchant_equip);

                BgManager.instance.ForceSwipe(SectionPos.Blacksmith);

                UI_Inventory.instance.OnBtnClose(b);
            }
            else if (UI_ForgeItemBox.IsVisible())
            {
                UI_ItemSlot slot = UI_ForgeItemBox.instance.FindItem(cur_slot.game_item);

                if (slot != null)
                {
                    // If the forge already has this item selected, the job is set directly instead
                    // of selecting it again.
                    if (slot == UI_ForgeItemBox.instance.GetSelectedItemSlot())
                    {
                        UI_ForgeItemBox.instance.SetSelectJob(UI_ForgeItemBox.PostJobType.enchant_equip);
                    }
                    else
                    {
                        UI_ForgeItemBox.instance.SetPresetPosetSelectJob(UI_ForgeItemBox.PostJobType.enchant_equip);

                        UI_ForgeItemBox.instance.OnSlotSelChanged(slot);
                    }
                }
            }
        }

        /// <summary>
        /// Fades out the description, then asks the server to unequip the selected slot. If the
        /// server answers "ok", the character model plays the unequip; otherwise, the result string
        /// is shown as an error popup.
        /// </summary>
        IEnumerator OnBtnUnequip(ButtonControl b)
        {
            item_desc.FadeOut();            

            if (cur_slot != null)
			{
				if (cur_slot.game_item != null)
				{
					// The index and item are copied before the network yield because cur_slot can
					// change while the request is waiting.
					int slot_index = cur_slot.slot_index;
					GameItem itm = cur_slot.game_item;

		            JsonDic wrapup_dic = new JsonDic();

		            yield return NetworkManager.instance.UnequipItemReq((short)slot_index, wrapup_dic);

		            if (wrapup_dic.GetString("result") == "ok")
		            {
		                PCModel pc = GetPCModel();

		                if (pc != null)
		                {
		                    yield return pc.UnequipItem(itm);
		                }
		            }
		            else
		            {
		                UI_Popup.Spawn_CommonSendReqError(wrapup_dic.GetString("result"));
		            }
				}
			}
        }

        /// <summary>
        /// MainControl is checked before FieldControl. The result is null when neither exists.
        /// </summary>
        PCModel GetPCModel()
        {
            if (MainControl.instance != null)
                return MainControl.instance.GetCharModel();
            else if (FieldControl.instance != null)
                return FieldControl.instance.GetPC();

            return null;
        }

        /// <summary>
        /// If MainControl exists but has no model, this returns null without checking FieldControl.
        /// </summary>
        CharacterData GetPCData()
        {
            if (MainControl.instance != null)
            {
                if (MainControl.instance.GetCharModel() != null)
                    return MainControl.instance.GetCharModel().char_data;
            }
            else if (FieldControl.instance != null)
            {
                if (FieldControl.instance.GetPC() != null)
                    return FieldControl.instance.GetPC().char_data;
            }

            return null;
        }

        /// <summary>
        /// A change of character resets revision_id to -1, so the revision check below always
        /// rebuilds for the new character. If the stored revision is, say, 5 and the equipment
        /// still reports 5, nothing is redrawn.
        /// </summary>
        void Check_n_Refresh()
        {
            CharacterData data = GetPCData();
            if (data == null)
                return;

            if (cur_character != data)
            {
                revision_id = -1;

                cur_character = data;

                cur_equips = cur_character.GetEquipments();
            }

            if (cur_equips.revision == revision_id)
                return;

            revision_id = cur_equips.revision;

            RefreshEquips();
        }

        /// <summary>
        /// Closes both panels and empties the slots, then fills them from the equipment dictionary.
        /// </summary>
        void RefreshEquips()
        {
            stat_desc.gameObject.SetActive(false);
            item_desc.gameObject.SetActive(false);

            Dictionary<short, GameItem> eqs = cur_equips.GetEquipDic();

            for (int i = 0; i < slots.Length - 1; i++)
            {
                if (slots[i] != null)
                    slots[i].MakeEmpty();
            }

            foreach (KeyValuePair<short, GameItem> kv in eqs)
            {
                // Keys are 1-based. Key 1 fills slots[0], and keys of 0 or below, or past the slot
                // count, are skipped.
                int order = kv.Key - 1;

                if (order >= 0 && order < slots.Length)
                    slots[order].Setup(kv.Value);
            }
        }

        /// <summary>
        /// The lazy singleton is created on first access.
        /// </summary>
        static UI_Equip _instance = null;

        public static UI_Equip instance
        {
            get
            {
                if (_instance == null)
                {
                    // The prefab is loaded, attached to the camera and activated so that
                    // InitSingleton can run. InitSingleton deactivates it again, so the first
                    // access leaves the panel hidden.
                    GameObject go = Instantiate(Resources.Load("ui/UI_Equip", typeof(GameObject))) as GameObject;
                    _instance = go.GetComponent<UI_Equip>();

                    if (_instance != null)
                    {
                        MainUI_AttachData.AttachToCamera(_instance);

                        go.SetActive(true);
                        
                        _instance.SendMessage("InitSingleton");
                    }
                }

                return _instance;
            }
        }

        void InitSingleton()
        {
            // The button callbacks are bound by method name on this game object.
            btn_unequip.SetCallback(gameObject, "OnBtnUnequip");
            btn_socket_manage.SetCallback(gameObject, "OnBtnSocketManage");
            btn_enchant.SetCallback(gameObject, "OnBtnEnchant");

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Does nothing if the panel is already open. Otherwise it captures the current input layer
        /// for ProcessInput, resets the selection and refreshes the stats panel and the slots.
        /// </summary>
        public void Show()
        {
            if (gameObject.activeSelf)
                return;

            gameObject.SetActive(true);
            FadeIn();

            BaseControl.SetInputLayer(transform, InputModule.layer);
            cur_layer = InputModule.layer;

            item_desc.gameObject.SetActive(false);
            stat_desc.gameObject.SetActive(false);

            stat_desc.SetMyCharacter();

            down_slot = null;
            cur_slot = null;
            // The last slot always starts in the stats-open state, with no panel showing.
            slots[slots.Length - 1].MakeStatOpen();
            stat_desc.Check_n_Refresh();
            Check_n_Refresh();
        }

        /// <summary>
        /// Ignored when the panel is inactive or already fading out. It deselects the current slot
        /// and releases a pressed one; deactivation waits for OnFadeEnd.
        /// </summary>
        public void Hide()
        {
            if (gameObject.activeSelf == false || IsFadingOut())
                return;

            FadeOut();

            if (cur_slot != null)
            {
                cur_slot.OnDeselected();
                cur_slot = null;
            }

            if (down_slot != null)
            {
                down_slot.OnUp();
            }
        }

        /// <summary>
        /// After a fade-out, any recorded uid is sent to BgManager to move to enchanting. The uid
        /// is then cleared and the panel is deactivated.
        /// </summary>
        public void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
            {
                if (post_selected_item_uid != 0)
                    BgManager.instance.MoveToEnchantDelay(post_selected_item_uid);

                post_selected_item_uid = 0;
                gameObject.SetActive(false);
            }
            else
            {
                // do nothing
            }
        }

        /// <summary>
        /// Marks every item the character currently has equipped as confirmed by the user. It does
        /// nothing when there is no character data.
        /// </summary>
        public void ConfirmEquipItems()
        {
            CharacterData data = GetPCData();
            if (data == null)
                return;
            
            EquipmentSet equips = data.GetEquipments();

            foreach (KeyValuePair<short, GameItem> kv in equips.GetEquipDic())
            {
				kv.Value.SetUserConfirmedEquip(true);
            }
        }

        /// <summary>
        /// Unlike ClearSelection, this closes both panels immediately, with no fades, and forgets
        /// the pressed slot.
        /// </summary>
        public void CloseAllDesc()
        {
            if (cur_slot != null)
            {
                cur_slot.OnDeselected();
                cur_slot = null;
            }

            down_slot = null;

            item_desc.gameObject.SetActive(false);
            stat_desc.gameObject.SetActive(false);
        }

        /// <summary>
        /// Closes the inventory, swipes to the dock, starts the delayed move to the guardian and
        /// locks the back button during the scene change.
        /// </summary>
        public void MoveToGuardian()
        {
            UI_Inventory.instance.OnBtnClose(null);
            BgManager.instance.ForceSwipe(SectionPos.Dock);
            BgManager.instance.MoveToGuardianDelay(0, 0);

            AlphaFader.SceneChangeBackButtonLock = true;
        }
    }
}
