/*
 * Spawns a singleton forge item grid on first use and drives it. It filters the player's inventory
 * and worn equipment into rows of slots according to the current forge type, and marks each slot
 * as enabled, reserved, equipped or unusable. It also routes button presses to the enchant,
 * reforge, socket, decompose, sell and equip windows. SetItemForgeBoxType records the mode and
 * resets revision_id to -1, and Check_n_Refresh compares that id with the inventory revision, so
 * RefreshItemBox rebuilds only when the inventory changed or a rebuild was forced. The type
 * filters, the selected-serial list and the display snapshot are shared state read by every Show*
 * builder, and the setters that change them rebuild at once. A job queued with
 * SetPresetPosetSelectJob runs once on the next slot selection, and Show and Hide pair an
 * input-layer raise and lower around a fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.Field;
using GarriNex.Effect;
using GarriNex.SandBox;
using GarriNex;
using GarriNex.Popup;
using GarriNex.MainUI;
using Item = A.GameItem;
using CharacterData = A.PlayerCharacter;
using C_Inventory = A.CharacterItems;
using C_EquipMountingPoint = A.CharacterItems;
using StageData = A.StageProgress;
using UI_Reforge = GarriNex.Popup.UI_Popup_Reforge;

namespace GarriNex.MainUI
{
	public class UI_ForgeItemBox : UI_ItemGrid
	{
		// instance
		private static UI_ForgeItemBox _instance;

        /// <summary>
        /// Returns false when the singleton was never built. It stays true while a fade-out runs,
        /// because the object is only deactivated in OnFadeEnd once the fade finishes.
        /// </summary>
        public static bool IsVisible()
        {
            if (_instance == null)
                return false;
            return _instance.gameObject.activeSelf;
        }

        /// <summary>
        /// Builds the box on first access, and later reads return the same component. The prefab is
        /// loaded from Resources and attached to the camera. It is then activated, because
        /// SendMessage does not reach inactive objects, so that InitSingleton can run;
        /// InitSingleton deactivates it again and wires the buttons. Finally the equipment rank
        /// table is filled.
        /// </summary>
        public static UI_ForgeItemBox instance
        {
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("ui/UI_ForgeItemBox", typeof(GameObject)));
					_instance = obj.GetComponent<UI_ForgeItemBox>();

					if (_instance != null)
					{
						MainUI_AttachData.AttachToCamera(_instance);
						obj.SetActive(true);
						_instance.SendMessage("InitSingleton");
					}

                    // Maps an equipment item_type to a sort rank, e.g. type 3 gets rank 1 and type
                    // 5 gets rank 2, so CompareEquipForSlot puts a type-3 item before a type-5
                    // one. Clearing first means these Add calls never meet an existing key, which
                    // would make Dictionary.Add throw.
                    _instance.dic_sort_equip.Clear();
                    _instance.dic_sort_equip.Add((short)3, 1);
                    _instance.dic_sort_equip.Add((short)5, 2);
                    _instance.dic_sort_equip.Add((short)1, 3);
                    _instance.dic_sort_equip.Add((short)2, 4);
                    _instance.dic_sort_equip.Add((short)8, 5);
                    _instance.dic_sort_equip.Add((short)9, 6);
				}

				return _instance;
			}
        }

        /// <summary>
        /// Unlike the instance property, this never creates the box, so callers can test for it
        /// without loading the prefab.
        /// </summary>
        public static bool IsCreated()
        {
            return _instance != null;
        }

        /// <summary>
        /// Follow-up actions that SetPresetPosetSelectJob can queue and SetSelectJob replays once a
        /// slot is selected. Every member except nothing and unknown maps to exactly one button
        /// handler in SetSelectJob.
        /// </summary>
        public enum PostJobType
        {
            nothing,
            enchant_equip,
            decompose_equip,
            enchant_socketsotne,
            change_socket_option,
            change_socket,
            pop_socket,
            socket_manage,
            reforge,
            unknown
        }

        // control
        public TelteLor.UI.PopupPanel popup_panel;
		public TelteLor.UI.ButtonControl btn_close;
        private int prev_layer;

        public TelteLor.UI.ButtonControl btn_equip;


        public TelteLor.UI.ButtonControl btn_enchant;
        public TelteLor.UI.ButtonControl btn_enchant_new;
        public TelteLor.UI.MeshSprite check_equip;
        public TelteLor.UI.MeshSprite check_enchant;
        public TelteLor.UI.ButtonControl btn_reforge;
        public TelteLor.UI.ButtonControl btn_reforge_new;
        public TelteLor.UI.ButtonControl btn_manage_socket;
        public TelteLor.UI.ButtonControl btn_sell;
        public TelteLor.UI.ButtonControl btn_decompose;

        // control - desc
        public TelteLor.UI.ButtonControl btn_in_equip_change_op;
        public TelteLor.UI.ButtonControl btn_in_equip_enchant_socket;
        public TelteLor.UI.ButtonControl btn_in_equip_unequip;
        public TelteLor.UI.ButtonControl btn_socket_manage;

        public TelteLor.UI.ThreeDivFrame frame_btn_in_change_op;
        public TelteLor.UI.ThreeDivFrame frame_btn_equip;
        public TelteLor.UI.ThreeDivFrame frame_btn_enchant;
        public TelteLor.UI.ThreeDivFrame frame_btn_enchant_new;
        public TelteLor.UI.ThreeDivFrame frame_btn_reforge;
        public TelteLor.UI.ThreeDivFrame frame_btn_manage_socket;
        public TelteLor.UI.ThreeDivFrame frame_btn_sell;
        public TelteLor.UI.ThreeDivFrame frame_in_equip_enchant_socket;
        public TelteLor.UI.ThreeDivFrame frame_btn_decompose;

        public UI_ItemGrid_Desc_Chest desc_chest;
        public UI_ItemGrid_Desc_Equip desc_equip_old;
        public UI_ItemGrid_Desc_Equip desc_equip_new;
        public UI_ItemGrid_Desc_Potion desc_potion;
        public UI_ItemGrid_Desc_Etc desc_etc;
        public UI_ItemGrid_Desc_Socket desc_socket;

        public TelteLor.UI.TextLabel slot_count;
        public TelteLor.UI.TextLabel txt_btn_socket;
        public TelteLor.UI.TextLabel txt_no_mat_desc;
        public TelteLor.UI.TextLabel txt_btn_equip;

        private CharacterData cur_character;
        private C_Inventory cur_inventory;
        private C_EquipMountingPoint cur_equip;

        /// <summary>
        /// The inventory revision the grid was last built from. The value -1 marks the build as
        /// invalid, so the next Check_n_Refresh rebuilds whatever the inventory revision is.
        /// </summary>
        private int revision_id;

        /// <summary>
        /// Chooses the builder RefreshItemBox runs. Types 1 and 10 run the enchant lists, and types
        /// 2 and 5 run the socket lists for item types 25 and 23. Type 3 runs reforge, type 4 runs
        /// decompose, and type 11 shows the selected item alone. Type 0 and any other value leave
        /// the grid empty.
        /// </summary>
        public int cur_forge_type = 0;
        /// <summary>
        /// The item type the grid is restricted to, where 0 means no restriction. The SetActivate_*
        /// methods set it together with activate_item_grade, and SetItemForgeBoxType(10) and
        /// ShowItemAboutSmith reset it to 0.
        /// </summary>
        private int activate_item_type;
        private int activate_item_grade;

        /// <summary>
        /// While true, Check_n_Refresh skips rebuilding even when the inventory revision moved.
        /// ShowSlotitemOpValue and SetRevisonLock are what set and clear it.
        /// </summary>
        private bool revision_lock;

        /// <summary>
        /// Rank for each equipment item_type, read by both comparers. It is filled only when the
        /// singleton is first created, and CompareEquipForSlot indexes it directly.
        /// </summary>
        private Dictionary<short, int> dic_sort_equip = new Dictionary<short, int>();
        /// <summary>
        /// The equipment description panel used by GetDesc, the in-equipment socket buttons and
        /// SetItemForgeBoxType. Show points it at desc_equip_new.
        /// </summary>
        private UI_ItemGrid_Desc_Equip desc_equip;
        /// <summary>
        /// Serials already picked as materials or targets. Their slots are drawn reserved, and
        /// GetDesc withholds the Select button for them.
        /// </summary>
        public List<long> list_select_item = new List<long>();
        /// <summary>
        /// Snapshot of the items on screen, taken by SetDisplayItemList. When it is non-empty,
        /// ShowItemAboutReForge reads it instead of the whole inventory.
        /// </summary>
        public List<Item> list_display_item = new List<Item>();
        /// <summary>
        /// One-shot job that OnSlotSelChanged runs after the next non-null selection, then resets
        /// to nothing.
        /// </summary>
        private PostJobType post_open_job = PostJobType.nothing;

        #region InitSingleton and Component
        /// <summary>
        /// All slots of the current rows, flattened in row order. Each Show* builder replaces it,
        /// and the serial lookups below scan it.
        /// </summary>
        private UI_ItemSlot[] slots;
		/// <summary>
		/// Item types drawn disabled. When the list is non-empty it takes precedence over
		/// activate_item_type in the enchant, decompose and smith builders. SetDeactivate_ThisTypes
		/// stores the caller's list itself, so later Clear calls here empty that same list object.
		/// </summary>
		public List<int> deactivate_item_types;

		/// <summary>
		/// Runs once, through SendMessage from the instance getter. It hides the object so the box
		/// stays closed until Show, then binds each button to a handler by method name, so each
		/// handler name must match its string here exactly. Both enchant buttons share
		/// OnBtnEnchant, and both reforge buttons share OnBtnReforge.
		/// </summary>
		private void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");

            btn_equip.SetCallback(gameObject, "OnBtnEquip");

            btn_enchant.SetCallback(gameObject, "OnBtnEnchant");
            btn_enchant_new.SetCallback(gameObject, "OnBtnEnchant");
            btn_reforge.SetCallback(gameObject, "OnBtnReforge");
            btn_reforge_new.SetCallback(gameObject, "OnBtnReforge");
            btn_manage_socket.SetCallback(gameObject, "OnBtnManageSocket");
            btn_sell.SetCallback(gameObject, "OnBtnSell");
            btn_decompose.SetCallback(gameObject, "OnBtnDecompose");

            // control - desc
            btn_in_equip_change_op.SetCallback(gameObject, "OnBtnInEquipChangeOption");
            btn_in_equip_enchant_socket.SetCallback(gameObject, "OnBtnInEquipEnchantSocket");
            btn_in_equip_unequip.SetCallback(gameObject, "OnBtnInEquipUnEquip");
            btn_socket_manage.SetCallback(gameObject, "OnBtnManageGem");
		}
        #endregion

        #region Public
        /// <summary>
        /// Queues a job for OnSlotSelChanged to run after the next selection. A later call replaces
        /// an earlier job that has not run yet.
        /// </summary>
        public void SetPresetPosetSelectJob(PostJobType post_job)
        {
            post_open_job = post_job;
        }

		public void Show()
		{
			// Returns at once when the box is already open, so each open raises the input layer
			// only once. Hide lowers the layer raised here.
			if (gameObject.activeSelf == true) return;
			gameObject.SetActive(true);
			popup_panel.FadeIn();
            TelteLor.UI.AlphaFader.SceneChangeBackButtonLock = false;

            InputModule.LayerUp();
            // The layer is raised first so this box's controls are placed on the new
            // InputModule.layer value.
            TelteLor.UI.BaseControl.SetInputLayer(transform, InputModule.layer);
            Debug.Log("Forge Item Box Show() " + InputModule.layer.ToString());

			// Check_n_Refresh builds the grid before desc_equip is pointed at desc_equip_new, and
			// the smith menu is then shown on that panel.
			OnShow();
            Check_n_Refresh();
            desc_equip = desc_equip_new;
            desc_equip.ShowSmithMenu(true);

            BgManager.HideMainHud_Bottom();

            UI_Equip.instance.Show();

            GameRoot.instance.tutorial_hud.ProcessMsgTrigger( UIProcessTip.open_enchant );

            Coroutine coCtrl = ClientFlowControl.instance.ProcessAfterTutoMsgTrigger( GameRoot.instance.tutorial_hud, StageData.instance );

        }

		public void Hide()
		{
			// The fade-out guard stops a second call during the fade from lowering the input layer
			// twice.
			if (gameObject.activeSelf == false || popup_panel.IsFadingOut() == true) return;
            Debug.Log("Forge Item Box Hide() " + InputModule.layer.ToString());

            UI_Equip.instance.Hide();
			InputModule.LayerDown();
			popup_panel.FadeOut();

            // 말풍선 hide
            GameRoot.instance.tutorial_hud.ProcessMsgTrigger( UIProcessTip.nothing );
        }

		/// <summary>
		/// The object is deactivated only when a fade-out ends. A finished fade-in changes nothing.
		/// </summary>
		public void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out == true)
			{
				gameObject.SetActive(false);
                Debug.Log("Forge Item Box OnFadeEnd() " + InputModule.layer.ToString());
			}
		}

        public override void Update()
        {
            base.Update();

            // In forge type 10 the affordance checker is polled every frame, and the check icons
            // are redrawn whenever it reports a change.
            if (cur_forge_type == 10)
            {
                if (AffordanceChecker.instance.equipable_item.check_n_refresh() == true)
                    RefreshTrigger();
            }
        }

        public UI_ItemGrid_Desc_Equip GetDesc()
        {
            return desc_equip;
        }

        public bool IsFadeOut()
        {
            return popup_panel.IsFadingOut();
        }
        #endregion

        #region Operation
        /// <summary>
        /// 어떤 인챈 화면으로 이동하건 닫는다.
        /// </summary>
        /// <param name="b"></param>
        private void OnBtnClose(TelteLor.UI.ButtonControl b)
		{
            // The enchant window is closed whatever the forge type (equipment enchant, the stone's
            // enchant and its option change), then the sub-window for the current forge type.
            // Forge types 5, 10 and 11 have no other to close here.
            if (UI_Enchant.instance != null)
                UI_Enchant.instance.Hide();

            switch (cur_forge_type)
            {
                case 1:// 강화
                    {
                        if (UI_MakeSocketStone.instance != null)
                            UI_MakeSocketStone.instance.Hide();
                    }
                    break;

                case 2:// 소켓 조작
                    {
                        if (UI_MakeSocketStone.instance != null)
                            UI_MakeSocketStone.instance.Hide();

                        if (UI_SocketWork.instance != null)
                            UI_SocketWork.instance.Hide();
                    }
                    break;

                case 3:// 재조각
                    {
                        if (UI_Reforge.instance != null)
                            base.StartCoroutine(UI_Reforge.instance.Hide());
                    }
                    break;
                case 4:// 분해
                    {
                        if (UI_Decompose.instance != null)
                            UI_Decompose.instance.Hide();
                    }
                    break;
            }


            // The selection hook runs first, then Hide and RemoveAllItems close and empty the
            // grid.
            OnSameSlotSelClicked();
			Hide();
			RemoveAllItems();

            // common bottom 원복
            BgManager.ShowMainHud_Bottom();

            // The main bottom HUD is restored whatever happens. The background leaves its Enchant
            // step only when BgManager exists and is currently in that step.
            if (BgManager.instance != null)
            {
                if (BgManager.instance.GetStep() == BgManager.Step.Enchant)
                {
                    BgManager.instance.EndEnchant();
                }
            }
        }

        #region Equip
        /// <summary>
        /// 장비 장착
        /// </summary>
        /// <param name="b"></param>
        IEnumerator OnBtnEquip(TelteLor.UI.ButtonControl b)
        {
            // Exception
            Dictionary<short, Item> dic_equip = GetPCData().mountingPoint.GetMountingPoints();

            // Refuses an item that is already worn, checked against every value of the mount-point
            // map.
            if (dic_equip.ContainsValue(selected_item_slot.game_item) == true)
            {
                UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_ALREADY_EQUIPED_ITEM"));
                yield break;
            }

            // An item the character cannot use is sent to the reforge flow instead of being
            // equipped.
            if (cur_character.IsCanUse(selected_item_slot.game_item) == false)
            {
                OnBtnReforge(b);
                yield break;
            }

            if (cur_character.level < selected_item_slot.game_item.info.require_level)
            {
                UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("POPUP_ITEM_EQUIP_FAIL_LEVEL"));
                yield break;
            }

            // Input is held at a raised layer during the server round trip. Each path below lowers
            // it exactly once: the error branch before it breaks out, and the success path at the
            // end.
            InputModule.LayerUp();

            JsonDic dics = new JsonDic();
            yield return GameRoot.instance.ItemEquip(selected_item_slot.game_item.serial, dics);

            // On "ok", the player model equips the item and the main-screen model plays a
            // weapon-change or equip-change motion. Any other result is shown as a server error.
            if (dics.GetString("result") == "ok")
            {
				SoundFX.Play(400, 0, 0);

                yield return GetPCModel().EquipItem(selected_item_slot.game_item);

                if (selected_item_slot.game_item.IsWeapon() && MainControl.instance != null)
                {
                    MainControl.instance.GetCharModel().Start_WeaponChange();
                }
                else if (MainControl.instance != null)
                    MainControl.instance.GetCharModel().Start_EquipChange();


                //장착시...
                if (selected_item_slot.game_item.grade == 2)
                {
                    // Grade-2 items of types 5, 2, 3 or 1 add their own sound after sound 400.
                    // Other grades and types play only sound 400.
                    if (selected_item_slot.game_item.item_type == 5)
                        SoundFX.Play(470, 0, 0);
                    else if (selected_item_slot.game_item.item_type == 2)
                        SoundFX.Play(471, 0, 0);
                    else if (selected_item_slot.game_item.item_type == 3)
                        SoundFX.Play(472, 0, 0);
                    else if (selected_item_slot.game_item.item_type == 1)
                        SoundFX.Play(473, 0, 0);
                }
            }
            else
            {
                InputModule.LayerDown();
                UI_Popup.Spawn_CommonSendReqError(dics.GetString("result"));
                yield break;
            }

            InputModule.LayerDown();
        }
        #endregion

        #region Enchant
        /// <summary>
        /// 강화
        /// </summary>
        /// <param name="b"></param>
		private void OnBtnEnchant(TelteLor.UI.ButtonControl b)
		{
            UI_Equip.instance.CloseAllDesc();

            // Items at or above their maximum enchant level are refused before the enchant window
            // opens.
            if (selected_item_slot.game_item.enchant_level >= selected_item_slot.game_item.max_enchant_level)
            {
                UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("POPUP_SMITH_UPGRADE_LIMIT_DESCRIPTION"));
                return;
            }

            UI_Enchant.instance.Show(UI_Enchant.Enchant_Type.Equip, selected_item_slot.game_item.serial);

            desc_equip.ShowSmithMenu(false);

            UI_Enchant.instance.SetEquipmentItem(selected_item_slot.game_item);
        }

        /// <summary>
        /// 장비 재조각
        /// </summary>
        /// <param name="b"></param>
		private void OnBtnReforge(TelteLor.UI.ButtonControl b)
		{
            UI_Equip.instance.CloseAllDesc();

            // Reforge opens only once the tutorial step is unlocked. Before that, the unlock
            // condition is pushed as a notice and nothing else changes.
            if ( Daily.Tutorial.instance.IsOpened( Daily.Tutorial.Step.forge_reforge ) )
            {
                UI_Enchant.instance.Hide();
                desc_equip.ShowSmithMenu(false);

                UI_Popup_Reforge.Spawn_PopupReforge(selected_item_slot.game_item);
            }
            else
            {
                UI_Popup_Warning_Notice.instance.PushNotice(UI_Tutorial.GetUnlockStageCondition(Daily.Tutorial.Step.forge_reforge));
            }
        }

        /// <summary>
        /// 스킬젬 삽입 작업 창
        /// </summary>
        /// <param name="b"></param>
        private void OnBtnManageSocket(TelteLor.UI.ButtonControl b)
        {
            UI_Equip.instance.CloseAllDesc();
            UI_SocketWork.instance.Show();
            desc_equip.ShowSmithMenu(false);

            // Type 2 sets revision_id to -1, so the next refresh lists type-25 items for the
            // socket window.
            SetItemForgeBoxType(2);
            UI_SocketWork.instance.SetEquipmentItem(selected_item_slot.game_item);
        }

		private void OnBtnSell(TelteLor.UI.ButtonControl b)
		{
            UI_Equip.instance.CloseAllDesc();

            // 장착 품은 팔아서는 안됨.
            Dictionary<short, Item> dic_equip = GetPCData().mountingPoint.GetMountingPoints();

            // Worn state is read through GetPCData here and through cur_equip in OnBtnDecompose.
            // Both refuse items that are currently equipped.
            if (dic_equip.ContainsValue(selected_item_slot.game_item) == true)
            {
                UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_NEED_UNEQUIP_TO_DO"));
                return;
            }

            UI_Popup_Buy.Spawn_SellEquipItem(selected_item_slot.game_item);
        }

        private void OnBtnDecompose(TelteLor.UI.ButtonControl b)
        {
            UI_Equip.instance.CloseAllDesc();

            // 장착 품은 분해해서는 안됨.
            Dictionary<short, Item> dic_equip = cur_equip.GetMountingPoints();

            if (dic_equip.ContainsValue(selected_item_slot.game_item) == true)
            {
                UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_NEED_UNEQUIP_TO_DO"));
                return;
            }

            // Items of grade 0 or 1 are refused.
            if (selected_item_slot.game_item.grade <= 1)    // 분해 불가
            {
                UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_CANNOT_DECOMPOSITION_NORMAL_GRADE"));
                return;
            }

            UI_Equip.instance.CloseAllDesc();
            UI_Popup_Decompose.Spawn_PopupDecompose(selected_item_slot.game_item);
        }

		private void OnBtnInEquipChangeOption(TelteLor.UI.ButtonControl b)
		{
            UI_Equip.instance.CloseAllDesc();

            UI_Enchant.instance.Show(UI_Enchant.Enchant_Type.ChangeOption, 0);

            // The gem in socket 1 of the described item becomes the enchant window's target. The
            // parent equipment's serial and whether the current character wears it are passed
            // along with it.
            Item set = desc_equip.cur_item.game_item.GetSocket(1);
            long parent_equip_uid = desc_equip.cur_item.game_item.serial;
            bool is_parent_equip_uid_equipped = false;

            if (cur_character.mountingPoint.GetEquipItemFromUniqID(desc_equip.cur_item.game_item.serial) != null)
            {
                is_parent_equip_uid_equipped = true;
            }

            UI_Enchant.instance.SetEquipmentItem(set);
            UI_Enchant.instance.SetParentEquipItemUID(parent_equip_uid, is_parent_equip_uid_equipped);
            // Type 5 makes the grid list type-23 items, which the Select button then hands to
            // UI_Enchant.SetSocketStone.
            SetItemForgeBoxType(5);
        }

        /// <summary>
        /// 장비 소켓에 박힌 젬 강화
        /// </summary>
        /// <param name="b"></param>
		private void OnBtnInEquipEnchantSocket(TelteLor.UI.ButtonControl b)
        {
            UI_Equip.instance.CloseAllDesc();

            long parent_equip_uid = desc_equip.cur_item.game_item.serial;
            Item socket_enchant_item = desc_equip.cur_item.game_item.GetSocket(1);

            // The socket-1 gem is refused at its maximum enchant level before the window opens.
            if (socket_enchant_item.enchant_level >= socket_enchant_item.max_enchant_level)
            {
                UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_GEM_ENCHANT_MAX_LEVEL"));
                return;
            }
            UI_Enchant.instance.Show(UI_Enchant.Enchant_Type.EnchantStone, 0);

            bool is_parent_equip_uid_equipped = false;

            if (cur_character.mountingPoint.GetEquipItemFromUniqID(desc_equip.cur_item.game_item.serial) != null)
            {
                is_parent_equip_uid_equipped = true;
            }

            UI_Enchant.instance.SetEquipmentItem(socket_enchant_item);
            UI_Enchant.instance.SetParentEquipItemUID(parent_equip_uid, is_parent_equip_uid_equipped);
            // Type 2 lists type-25 items. With the enchant window in EnchantStone mode, selecting
            // one makes it a material after a tier check in OnBtnDescOperation.
            SetItemForgeBoxType(2);
		}

        private void OnBtnInEquipUnEquip(TelteLor.UI.ButtonControl b)
        {
            UI_Equip.instance.CloseAllDesc();

            long parent_equip_uid = desc_equip.cur_item.game_item.serial;
            bool is_parent_equip_uid_equipped = false;

            if (cur_character.mountingPoint.GetEquipItemFromUniqID(desc_equip.cur_item.game_item.serial) != null)
            {
                is_parent_equip_uid_equipped = true;
            }

            UI_Equip.instance.CloseAllDesc();
            // Asks to remove the gem in socket 1 of the described equipment, passing the parent
            // serial and whether the parent is worn.
            UI_Popup_UnEquipItem.Spawn_UnEquipSocketGem(is_parent_equip_uid_equipped, parent_equip_uid, 1);
        }

        private void OnBtnManageGem(TelteLor.UI.ButtonControl b)
        {
            UI_Equip.instance.CloseAllDesc();

            // With socket 1 empty, the socket work window opens to insert a gem. Otherwise the
            // socket management popup takes the item.
            if (selected_item_slot.game_item.GetSocket(1) == null)
            {
                OnBtnManageSocket(b);
            }
            else
            {
                UI_Popup_SocketManage.instance.Show(selected_item_slot.game_item);
            }
        }
        #endregion
        #endregion

        #region Item
        /// <summary>
        /// Chooses the description panel by item category and sets its buttons for the current
        /// forge type. Categories without a case return null. Example: a category-3 item in forge
        /// type 2 gets the etc panel with a Select button.
        /// </summary>
        public override UI_ItemGrid_Desc_Base GetDesc(UI_ItemSlot item)
		{
			int category = item.game_item.category;
			UI_ItemGrid_Desc_Base ret_base = null;

			switch (category)
			{
				case 0:     // chest
					ret_base = desc_chest;
                    ret_base.SetButtons(new string[] { "Open", "Break" }, false);
					break;
				case 1:     // equipment
					ret_base = desc_equip;

					// In forge type 1 an equipment item gets no buttons while the smith buttons
					// are visible. Otherwise Select is offered only when the enchant window
					// already holds a target and this item is not selected yet.
					if (cur_forge_type == 1)                    // 강화
					{
                        if (desc_equip.smith_btns != null)
                        {
                            if (desc_equip.smith_btns.activeSelf)
                            {
                                ret_base.SetButtons(null, false);
                                break;
                            }
                        }

                        if (UI_Enchant.instance.IsSetEquipmentItem() == true && IsSelectedItem(item.game_item.serial) == false)
                            ret_base.SetButtons(new string[] { "Select" }, false);
						else
							ret_base.SetButtons(null, false);
					}
					else
					{
						ret_base.SetButtons(null, false);
					}
					break;
				case 2:     // potion
					ret_base = desc_potion;
                    ret_base.SetButtons(new string[] { "Use", "Break" }, false);
					break;
				case 3:     // etc
					ret_base = desc_etc;

                    // Forge type 10 shows no buttons for etc items, and type 1 uses the same
                    // target-and-not-selected rule as equipment. Every other mode offers Select.
                    if (cur_forge_type == 10)
					{
						ret_base.SetButtons(null, false);
					}
					else if (cur_forge_type == 1)                 // 강화
					{
						if (UI_Enchant.instance.IsSetEquipmentItem() == true && IsSelectedItem(item.game_item.serial) == false)
							ret_base.SetButtons(new string[] { "Select" }, false);
						else
							ret_base.SetButtons(null, false);
					}
					else
					{
						ret_base.SetButtons(new string[] { "Select" }, false);
					}
					break;
				case 6:     // socket
					ret_base = desc_socket;

                    // For gems in forge types 1, 2 and 5, the open window decides. Socket work is
                    // checked before the enchant window, and Select appears only when that window
                    // holds a target and this gem is not selected.
                    if ( (cur_forge_type == 1) ||
                         (cur_forge_type == 2) ||
                         (cur_forge_type == 5) )// 강화 or 작업 창
                    {
                        bool bSocketWork = false;

                        if (UI_SocketWork.instance.gameObject.activeSelf == true)
                            bSocketWork = UI_SocketWork.instance.IsSetEquipmentItem();
                        else if (UI_Enchant.instance.gameObject.activeSelf == true)
                            bSocketWork = UI_Enchant.instance.IsSetEquipmentItem();

                        if (bSocketWork == true && IsSelectedItem(item.game_item.serial) == false)
                        {
                            ret_base.SetButtons(new string[] { "Select" }, false);
                        }
                        else
                        {
                            ret_base.SetButtons(null, false);
                        }
                    }
                    else
                    {
                        // Outside those modes the buttons follow the gem's item_type: type 24 gets
                        // SocketStone and Sell, type 25 gets ChangeOption, EnchantStone and Sell,
                        // and other types get none.
                        if (item.game_item.item_type == 24)
                            ret_base.SetButtons(new string[] { "SocketStone", "Sell" }, false);
                        else if (item.game_item.item_type == 25)
                            ret_base.SetButtons(new string[] { "ChangeOption", "EnchantStone", "Sell" }, false);
                        else
                            ret_base.SetButtons(null, false);
					}

					break;
			}

			return ret_base;
		}

        /// <summary>
        /// Reads the character from the main screen when MainControl exists, else from the field
        /// player. It returns null when neither exists, and Check_n_Refresh then does nothing.
        /// </summary>
        private CharacterData GetPCData()
        {
            if (MainControl.instance != null)
                return MainControl.instance.GetCharModel().char_data;
            else if (FieldControl.instance != null)
                return FieldControl.instance.GetPC().char_data;

            return null;
        }

        /// <summary>
        /// Uses the same lookup order as GetPCData but returns the model, which OnBtnEquip uses to
        /// play the equip.
        /// </summary>
        private PCModel GetPCModel()
        {
            if (MainControl.instance != null)
                return MainControl.instance.GetCharModel();
            else if (FieldControl.instance != null)
                return FieldControl.instance.GetPC();

            return null;
        }
        #endregion

        #region Item Box method
        public void SetItemForgeBoxType(int type)
        {
            cur_forge_type = type;
            // Any mode change invalidates the build, so the next Check_n_Refresh rebuilds even if
            // the inventory revision is unchanged.
            revision_id = -1;

            // Entering type 10 drops any item-type and grade restriction and shows the smith
            // buttons on the equipment panel.
            if (cur_forge_type == 10)
            {
                activate_item_type = 0;
                activate_item_grade = 0;

                if (desc_equip != null)
                    desc_equip.smith_btns.SetActive(true);
            }
        }

        public int GetItemForgeBoxType()
        {
            return cur_forge_type;
        }

        public override void Check_n_Refresh()
        {
            // In mode 0, a forced rebuild only empties the grid and records revision 1, without
            // reading the character.
            if (cur_forge_type == 0 &&
                revision_id == -1)
            {
                RemoveAllItems();
                revision_id = 1;
                return;
            }

            CharacterData char_data = GetPCData();

            if (char_data == null)
                return;

            // A different character replaces the cached inventory and mount point and forces a
            // rebuild.
            if (cur_character != char_data)
            {
                revision_id = -1;
                cur_character = char_data;
                cur_inventory = cur_character.inven;
                cur_equip = cur_character.mountingPoint;
            }

            // Example: with revision_id 7 and inventory revision 7, nothing happens. After an item
            // change moves the inventory to 8, the grid is rebuilt and revision_id becomes 8,
            // unless revision_lock holds the rebuild back until it is released.
            if (cur_inventory.revision == revision_id)
                return;

            if (revision_lock == true)
                return;

            revision_id = cur_inventory.revision;
            RefreshItemBox();

            if (cur_forge_type == 10)
                RefreshTrigger();
        }

        /// <summary>
        /// Switches each filled slot's check icon. When IsExistUpperGradeEquip is true for the
        /// slot's item type, the icon follows IsUpperGradeEquip; otherwise it follows CanEnchant.
        /// Empty slots are skipped.
        /// </summary>
        private void RefreshTrigger()
        {
            // 갱신
            if (items != null)
            {
                foreach (UI_ItemGrid_Row row in items)
                {
                    foreach (UI_ItemSlot slot in row.items)
                    {
                        if (slot.game_item == null)
                            continue;

                        if (AffordanceChecker.instance.equipable_item.IsExistUpperGradeEquip(slot.game_item.item_type) == true)
                            slot.check_icon.gameObject.SetActive(AffordanceChecker.instance.equipable_item.IsUpperGradeEquip(slot.game_item));
                        else
                            slot.check_icon.gameObject.SetActive(AffordanceChecker.instance.equipable_item.CanEnchant(slot.game_item));
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row that holds only the item with the given serial. Worn equipment is
        /// searched first, then the inventory. If neither holds it, every slot of the row ends up
        /// hidden.
        /// </summary>
        public void ShowOnlySelectedItem(long item_uid)
        {
            if (cur_inventory == null)
                return;

            List<UI_ItemGrid_Row> rows = new List<UI_ItemGrid_Row>();
            List<UI_ItemSlot> showable_slots = new List<UI_ItemSlot>();

            ArrayList show_items = new ArrayList();

            // 장착중인 아이템에서 찾기
            Dictionary<short, Item> dic_equip = cur_equip.GetMountingPoints();

            foreach (KeyValuePair<short, Item> pair in dic_equip)
            {
                if (pair.Value.category != 1)
                    continue;
                if (pair.Value.serial == item_uid)
                {
                    show_items.Add(pair.Value);
                    break;
                }
            }

            // 장착중 아이템에서 못찾음, 인벤토리에서 찾아본다.
            if (show_items.Count == 0)
            {
                Item[] itemArray = cur_inventory.GetItems();

                foreach (Item item in itemArray)
                {
                    if (item.serial == item_uid)
                    {
                        show_items.Add(item);
                        break;
                    }
                }
            }

            UI_ItemGrid_Row row = MakeNewRow();
            showable_slots.AddRange(row.items);
            rows.Add(row);

            // 갯수만큼 빼서보낸다.
            slots = showable_slots.ToArray();
            int show_count = 0;
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(true);
                slots[i].MakeEmpty();

                if (show_items.Count <= i)
                    continue;

                Item item = (Item)show_items[i];
                // show_items holds at most one item, so show_count advances at most once and the
                // rest of the row is hidden afterwards.
                slots[show_count].Setup(item);
                slots[show_count].SetEquipMark(false);
                show_count++;
            }

            for (int i = show_count; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(false);
            }

            items = rows.ToArray();
            PostBuildItemList();
        }

        /// <summary>
        /// Builds the enchant list. With show_all (forge type 10) it lists worn equipment whose
        /// max_enchant_level is above 0 in slot-rank order, then items from GetModuleItems that are
        /// such equipment or of types 12, 24, 25 or 23. Without show_all (forge type 1) it lists
        /// type-12 items and items of the same type as the enchant window's target.
        /// </summary>
        public void ShowItemAboutEnchant(bool show_all)
        {
            if (cur_inventory == null)
                return;

            List<UI_ItemGrid_Row> rows = new List<UI_ItemGrid_Row>();
            List<UI_ItemSlot> showable_slots = new List<UI_ItemSlot>();

            ArrayList show_items = new ArrayList();
            List<Item> list_enchant_exception = new List<Item>();
            Item[] equipedItemArray = null;

            Dictionary<short, Item> dic_equip = cur_equip.GetMountingPoints();

            if (show_all == true)
            {
                foreach(KeyValuePair<short, Item> pair in dic_equip)
                {
                    if (pair.Value.category == 1)
                    {
                        if (pair.Value.max_enchant_level > 0)
                            list_enchant_exception.Add(pair.Value);
                    }
                }
                // Worn items are ordered by dic_sort_equip rank, then by name.
                list_enchant_exception.Sort(new CompareEquipForSlot());
                foreach (Item item in list_enchant_exception)
                {
                    show_items.Add(item);
                }
            }


            // list 생성
            List<Item> list_enchant_item = cur_inventory.GetModuleItems();

            // Module items are sorted before filtering, so the order shown below is the
            // CompareEquipForViewReverse order.
            list_enchant_item.Sort(new CompareEquipForViewReverse());
            equipedItemArray = list_enchant_item.ToArray();

            // The same list is reused for the second pass, so it is emptied once its worn items
            // have been copied into show_items.
            list_enchant_exception.Clear();
            if (show_all == true)
            {
                foreach (Item item in equipedItemArray)
                {
                    if (item.category == 1 && item.max_enchant_level > 0)
                    {
                        list_enchant_exception.Add(item);
                    }
                    else
                    {
                        if (item.item_type == 12 ||
                            item.item_type == 24 ||
                            item.item_type == 25 ||
                            item.item_type == 23)
                        {
                            list_enchant_exception.Add(item);
                        }
                    }
                }
            }
            else
            {
                // This branch reads the enchant window's target directly, so that window must
                // already hold an item.
                Item equip_item = UI_Enchant.instance.equip_slot.game_item;

                foreach (Item item in equipedItemArray)
                {
                    if (item.item_type == 12 ||
                        item.item_type == equip_item.item_type)
                        list_enchant_exception.Add(item);
                }
            }

            foreach (Item item in list_enchant_exception)
            {
                show_items.Add(item);
            }

            // The "no material" text is shown only when nothing passed the filters.
            if (show_items.Count > 0)
            {
                txt_no_mat_desc.gameObject.SetActive(false);
            }
            else
            {
                txt_no_mat_desc.gameObject.SetActive(true);
            }

            // Rows are counted at four items each. Example: 9 items give CeilToInt(2.25) = 3 rows,
            // or 12 slots, and the last three slots are emptied and then hidden after the loop.
            int row_count = Mathf.CeilToInt(show_items.Count / 4f);

            for (int i = 0; i < row_count; i++)
            {
                UI_ItemGrid_Row row = MakeNewRow();
                showable_slots.AddRange(row.items);
                rows.Add(row);
            }

            // 갯수만큼 빼서보낸다.
            slots = showable_slots.ToArray();
            int show_count = 0;
            // Every slot is activated and emptied first. Every shown item advances show_count
            // once, so show_count equals i while items remain.
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(true);
                slots[i].MakeEmpty();

                if (show_items.Count <= i)
                    continue;

                Item item = (Item)show_items[i];
                slots[show_count].Setup(item);

                // Unusable items are flagged with code 1, and usable items that are not endurable
                // at the character's level with code 2. All other items are cleared.
                if (cur_character.IsCanUse(item))
                {
                    if(item.IsEndurable(cur_character.level))
                        slots[show_count].SetNotMyItem(false, 0);
                    else
                        slots[show_count].SetNotMyItem(true, 2);
                }
                else
                    slots[show_count].SetNotMyItem(true, 1);




                // Worn items bypass the filters below: they are marked equipped and not new. While
                // the enchant window is open and not fading out, a worn item is enabled only if it
                // is that window's target; otherwise it is enabled.
                if (dic_equip.ContainsValue(item) == true)
                {
                    slots[show_count].SetEquipMark(true);
                    slots[show_count].SetNewItem(false);

                    if (UI_Enchant.instance.gameObject.activeSelf == true && !UI_Enchant.instance.IsFadingOut())
                    {
                        if (UI_Enchant.instance.equip_slot.game_item.serial != item.serial)
                        {
                            slots[show_count].SetSlotEnable(false);
                        }
                        else
                        {
                            slots[show_count].SetSlotEnable(true);
                        }
                    }
                    else
                    {
                        slots[show_count].SetSlotEnable(true);
                    }

                    // For worn items the reserve mark is only turned on, never cleared.
                    if (list_select_item.Contains(item.serial) == true)
                        slots[show_count].SetSlotReserve(true);

                    show_count++;
                    continue;
                }
                else
                {
                    slots[show_count].SetEquipMark(false);
                }



                if (list_select_item.Contains(item.serial) == true)
                {
                    slots[show_count].SetSlotReserve(true);
                }
                else
                {
                    slots[show_count].SetSlotReserve(false);

                    // With no deactivate list, an active type restriction enables only type-12
                    // items and equipment; the restriction's own value is not compared here.
                    // Example: activate_item_type 3 still enables a type-5 equipment piece. With
                    // no restriction, every item is enabled.
                    if (deactivate_item_types.Count == 0)
                    {
                        if (activate_item_type != 0)
                        {
                            slots[show_count].SetSlotReserve(false);
                            if (item.item_type == 12 ||
                                item.category == 1)
                            {
                                slots[show_count].SetSlotEnable(true);
                                
                            }
                            else
                            {
                                slots[show_count].SetSlotEnable(false);
                            }
                            
                        }
                        else
                        {
                            slots[show_count].SetSlotEnable(true);
                        }
                    }
                    else // 비활성화 type
                    {
                        slots[show_count].SetSlotReserve(false);

                        bool be_enchant_exception = false;
                        // Any item whose type is in the deactivate list is disabled, and all
                        // others are enabled.
                        foreach (int type in deactivate_item_types)
                        {
                            if (item.item_type == type)
                            {
                                be_enchant_exception = true;
                                break;
                            }
                        }

                        if (be_enchant_exception)
                            slots[show_count].SetSlotEnable(false);
                        else
                            slots[show_count].SetSlotEnable(true);
                    }
                }


                show_count++;
            }

            for (int i = show_count; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(false);
            }

            items = rows.ToArray();
            PostBuildItemList();
        }

        /// <summary>
        /// Lists items whose type equals socket_item_type, in CompareEquipForViewReverse order.
        /// Each one is enabled against the target held by the enchant window if it is open, or
        /// otherwise by the socket work window.
        /// </summary>
        public void ShowItemAboutSocket(int socket_item_type)
        {
            if (cur_inventory == null)
                return;

            List<UI_ItemGrid_Row> rows = new List<UI_ItemGrid_Row>();
            List<UI_ItemSlot> showable_slots = new List<UI_ItemSlot>();

            ArrayList show_items = new ArrayList();


            // Item을 build 한다.

            List<Item> list_enchant_item = cur_inventory.GetModuleItems();

            list_enchant_item.Sort(new CompareEquipForViewReverse());
            Item[] equipedItemArray = list_enchant_item.ToArray();
            foreach (Item item in equipedItemArray)
            {
                if (item.item_type == socket_item_type)
                    show_items.Add(item);
            }

            if (show_items.Count > 0)
            {
                txt_no_mat_desc.gameObject.SetActive(false);
            }
            else
            {
                txt_no_mat_desc.gameObject.SetActive(true);
            }

            int row_count = Mathf.CeilToInt(show_items.Count / 4f);
            for (int i = 0; i < row_count; i++)
            {
                UI_ItemGrid_Row row = MakeNewRow();
                showable_slots.AddRange(row.items);
                rows.Add(row);
            }



            // 필요한 작업 info를 든다.

            short stone_ench_type = 0;
            short socket_option = 0;
            Item socket_item = null;

            // When neither window is active, socket_item stays null and the stone type and option
            // stay 0.
            if (UI_Enchant.instance.gameObject.activeSelf == true)
                socket_item = UI_Enchant.instance.equip_slot.game_item;
            else if (UI_SocketWork.instance.gameObject.activeSelf == true)
                socket_item = UI_SocketWork.instance.equip_slot.game_item;

            // The scroll slot is always read from the enchant window, even when the socket work
            // window supplied the target.
            Item socket_scroll_item = UI_Enchant.instance.mat_socket_slot.game_item;
                        

            if (socket_item != null)
            {
                stone_ench_type = socket_item.item_type;
                socket_option = socket_item.info.socket_option;
            }


            // 갯수만큼 빼서보낸다.
            slots = showable_slots.ToArray();
            int show_count = 0;
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(true);
                slots[i].MakeEmpty();

                if (show_items.Count <= i)
                    continue;

                Item item = (Item)show_items[i];
                slots[show_count].Setup(item);
                slots[show_count].SetEquipMark(false);

                // 리스트 선택중이라면
                if (list_select_item.Contains(item.serial) == true)
                {
                    slots[show_count].SetSlotReserve(true);
                }
                else
                {
                    slots[show_count].SetSlotReserve(false);

                    // For type-23 lists no enable state is set here, so slots keep the state Setup
                    // and MakeEmpty leave.
                    if (socket_item_type != 23)
                    {
                        if (socket_item != null && socket_item.category == 1)
                        {
                            // Example: a target equipment of item_type 3 enables gems whose
                            // socket_option is 3 and disables all the others.
                            if (stone_ench_type == item.info.socket_option)
                                slots[show_count].SetSlotEnable(true);
                            else
                                slots[show_count].SetSlotEnable(false);
                        }
                        else if (stone_ench_type == 25)
                        {
                            // When the target is a type-25 gem, a type-24 item in the scroll slot
                            // enables every gem. Otherwise only gems that share the target's
                            // socket_option stay enabled.
                            if (socket_scroll_item != null && socket_scroll_item.item_type == 24)
                                slots[show_count].SetSlotEnable(true);
                            else if (socket_option == item.info.socket_option)
                                slots[show_count].SetSlotEnable(true);
                            else
                                slots[show_count].SetSlotEnable(false);
                        }
                        else
                        {
                            // With no target, or a target of any other kind, all gems are enabled.
                            slots[show_count].SetSlotEnable(true);
                        }
                    }
                }

                show_count++;
            }

            for (int i = show_count; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(false);
            }

            items = rows.ToArray();
            PostBuildItemList();
        }

        /// <summary>
        /// Lists equipment, except types 8 and 9, that the character cannot use at its level. Each
        /// unselected item is then enabled or disabled by the type-and-grade restriction.
        /// </summary>
        public void ShowItemAboutReForge()
        {
            if (cur_inventory == null)
                return;

            List<UI_ItemGrid_Row> rows = new List<UI_ItemGrid_Row>();
            List<UI_ItemSlot> showable_slots = new List<UI_ItemSlot>();

            ArrayList show_items = new ArrayList();

            Item[] itemArray = null;

            // Reads the display snapshot when one was taken, and the whole inventory when the
            // snapshot is empty.
            itemArray = GetDisplayItemList();

            if( itemArray.Length == 0 )
                itemArray = cur_inventory.GetItems();


            // Item을 build 한다.
            foreach (Item item in itemArray)
            {
                if (item.category == 1 && 
                    item.item_type != 8 && 
                    item.item_type != 9 &&
                    item.IsUsableAt(cur_character.level) == false)
                    show_items.Add(item);
            }

            int row_count = Mathf.CeilToInt(show_items.Count / 4f);
            for (int i = 0; i < row_count; i++)
            {
                UI_ItemGrid_Row row = MakeNewRow();
                showable_slots.AddRange(row.items);
                rows.Add(row);
            }



            // 갯수만큼 빼서보낸다.
            slots = showable_slots.ToArray();
            int show_count = 0;
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(true);
                slots[i].MakeEmpty();

                if (show_items.Count <= i)
                    continue;

                Item item = (Item)show_items[i];
                if (item.category == 1 && 
                    item.item_type != 8 &&
                    item.item_type != 9)
                {
                    slots[show_count].Setup(item);

                    // With a restriction, selected items are reserved, and unselected items are
                    // enabled only when both type and grade match. Example: type 2 with grade 3
                    // enables only grade-3 type-2 items. Without a restriction every item is
                    // enabled and the reserve mark is left untouched.
                    if (activate_item_type != 0)
                    {
                        if (list_select_item.Contains(item.serial) == true)
                        {
                            slots[show_count].SetSlotReserve(true);
                        }
                        else
                        {
                            slots[show_count].SetSlotReserve(false);
                            if (item.item_type == activate_item_type)
                            {
                                if (activate_item_grade == item.grade)
                                {
                                    slots[show_count].SetSlotEnable(true);
                                }
                                else
                                {
                                    slots[show_count].SetSlotEnable(false);
                                }
                            }
                            else
                            {
                                slots[show_count].SetSlotEnable(false);
                            }
                        }
                    }
                    else
                    {
                        slots[show_count].SetSlotEnable(true);
                    }

                    show_count++;
                }

            }

            for (int i = show_count; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(false);
            }

            items = rows.ToArray();
            PostBuildItemList();
        }

        /// <summary>
        /// Lists all equipment plus items of types 12 and 14. Selected items are reserved; the
        /// others are filtered by the deactivate list, or when it is empty by the type restriction.
        /// </summary>
        public void ShowItemAboutDecompose()
        {
            if (cur_inventory == null)
                return;

            List<UI_ItemGrid_Row> rows = new List<UI_ItemGrid_Row>();
            List<UI_ItemSlot> showable_slots = new List<UI_ItemSlot>();

            ArrayList show_items = new ArrayList();

            Item[] itemArray = null;

            itemArray = cur_inventory.GetItems();

            // Item을 build 한다.
            foreach (Item item in itemArray)
            {
                if (item.category == 1 || item.item_type == 12 || item.item_type == 14)
                    show_items.Add(item);
            }

            if (show_items.Count > 0)
            {
                txt_no_mat_desc.gameObject.SetActive(false);
            }
            else
            {
                txt_no_mat_desc.gameObject.SetActive(true);
            }

            int row_count = Mathf.CeilToInt(show_items.Count / 4f);
            for (int i = 0; i < row_count; i++)
            {
                UI_ItemGrid_Row row = MakeNewRow();
                showable_slots.AddRange(row.items);
                rows.Add(row);
            }



            // 갯수만큼 빼서보낸다.
            slots = showable_slots.ToArray();
            int show_count = 0;
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(true);
                slots[i].MakeEmpty();

                if (show_items.Count <= i)
                    continue;

                Item item = (Item)show_items[i];
                slots[show_count].Setup(item);

                if (list_select_item.Contains(item.serial) == true)
                {
                    slots[show_count].SetSlotReserve(true);
                }
                else
                {
                    slots[show_count].SetSlotReserve(false);

                    if (deactivate_item_types.Count == 0)
                    {
                        if (activate_item_type != 0)
                        {
                            // Under a restriction only the matching type is enabled, whatever its
                            // grade.
                            if (item.item_type == activate_item_type)
                                slots[show_count].SetSlotEnable(true);
                            else
                                slots[show_count].SetSlotEnable(false);
                        }
                        else
                        {
                            slots[show_count].SetSlotEnable(true);
                        }
                    }
                    else // 비활성화 type
                    {
                        bool be_deactive = false;
                        foreach (int type in deactivate_item_types)
                        {
                            if (item.item_type == type)
                            {
                                be_deactive = true;
                                break;
                            }
                        }

                        if (be_deactive)
                            slots[show_count].SetSlotEnable(false);
                        else
                            slots[show_count].SetSlotEnable(true);
                    }
                }

                show_count++;

            }

            for (int i = show_count; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(false);
            }

            items = rows.ToArray();
            PostBuildItemList();
        }

        /// <summary>
        /// Lists equipment plus types 12 and 14 with no reserve marks. The "no material" text is
        /// always hidden here.
        /// </summary>
        public void ShowItemAboutSmith()
        {
            if (cur_inventory == null)
                return;


            // Both filters are reset before building, so the type, grade and deactivate branches
            // below do not restrict this build.
            deactivate_item_types.Clear();
            activate_item_type = 0;
            activate_item_grade = 0;

            List<UI_ItemGrid_Row> rows = new List<UI_ItemGrid_Row>();
            List<UI_ItemSlot> showable_slots = new List<UI_ItemSlot>();

            ArrayList show_items = new ArrayList();

            Item[] itemArray = null;

            itemArray = cur_inventory.GetItems();


            // Item을 build 한다.
            foreach (Item item in itemArray)
            {
                if (item.category == 1 || item.item_type == 12 || item.item_type == 14)
                    show_items.Add(item);
            }

            txt_no_mat_desc.gameObject.SetActive(false);

            int row_count = Mathf.CeilToInt(show_items.Count / 4f);
            for (int i = 0; i < row_count; i++)
            {
                UI_ItemGrid_Row row = MakeNewRow();
                showable_slots.AddRange(row.items);
                rows.Add(row);
            }



            // 갯수만큼 빼서보낸다.
            slots = showable_slots.ToArray();
            int show_count = 0;
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(true);
                slots[i].MakeEmpty();

                if (show_items.Count <= i)
                    continue;

                Item item = (Item)show_items[i];
                slots[show_count].Setup(item);

                if (deactivate_item_types.Count == 0)
                {
                    if (activate_item_type != 0)
                    {
                        if (item.item_type == activate_item_type)
                        {
                            if (item.grade == activate_item_grade || activate_item_grade == -1)
                            {
                                slots[show_count].SetSlotEnable(true);
                            }
                            else
                            {
                                slots[show_count].SetSlotEnable(false);
                            }
                        }
                        else
                        {
                            slots[show_count].SetSlotEnable(false);
                        }
                    }
                    else
                    {
                        slots[show_count].SetSlotEnable(true);
                    }
                }
                else // 비활성화 type
                {
                    bool be_deactive = false;
                    foreach (int type in deactivate_item_types)
                    {
                        if (item.item_type == type)
                        {
                            be_deactive = true;
                            break;
                        }
                    }

                    if (be_deactive)
                        slots[show_count].SetSlotEnable(false);
                    else
                        slots[show_count].SetSlotEnable(true);
                }

                show_count++;

            }

            for (int i = show_count; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(false);
            }

            items = rows.ToArray();
            PostBuildItemList();
        }

        public void RefreshItemBox()
        {
            // The existing rows and description panels are hidden before the grid is rebuilt.
            HideItem(new Component[] { row_source, desc_equip_old, desc_equip_new, desc_etc, desc_socket });

            // 재구성 전에 현재 선택된 아이템의 UID를 확보해두고 재구성
            long selected_item_serial = 0;

            // The selected serial is captured before RemoveAllItems clears the grid, so the same
            // item can be reselected afterwards.
            if (selected_item_slot != null)
                selected_item_serial = selected_item_slot.game_item.serial;

            RemoveAllItems();

            // Type 11 uses the serial captured above, so it shows the item that was selected
            // before the rebuild.
            switch (cur_forge_type)
            {
                case 1:
                    ShowItemAboutEnchant(false);
                    break;
                case 2:
                    ShowItemAboutSocket(25);
                    break;
                case 3:
                    ShowItemAboutReForge();
                    break;
                case 4:
                    ShowItemAboutDecompose();
                    break;
                case 5:
                    ShowItemAboutSocket(23);
                    break;
                case 10:                // 新강화
                    ShowItemAboutEnchant( true );
                    break;
                case 11:                // desc용
                    ShowOnlySelectedItem(selected_item_serial);
                    break;
                default:
                    RemoveAllItems();
                    break;
            }

            // Type 10 refreshes the check icons right after the build whenever the affordance
            // checker reports a change.
            if (cur_forge_type == 10)
            {
                // 갱신
                if (AffordanceChecker.instance.equipable_item.check_n_refresh() == true)
                    RefreshTrigger();
            }

            // A serial of 0 means nothing was selected. Otherwise the first slot with that serial
            // is reselected through the override, which can also run a queued job.
            if (selected_item_serial != 0)
            {
                for( int i=0 ; i < slots.Length ; ++i )
                {
                    if( slots[i].game_item != null && 
                        slots[i].game_item.serial == selected_item_serial )
                    {
                        OnSlotSelChanged( slots[i] );
                        break;
                    }
                }
            }

            popup_panel.ResetupFading();
        }

		public override void OnClickAddSlot()
		{
			UI_Popup_Buy.Spawn_ExpandInventory();
		}

        /// <summary>
        /// Runs a description button's action for the selected item. It returns at once when there
        /// is no selected slot or item.
        /// </summary>
        public override IEnumerator OnBtnDescOperation(UI_ItemGrid_Desc_Button b)
        {
            Item selected_item;

            if (selected_item_slot == null)
                yield break;

            selected_item = selected_item_slot.game_item;

            if (selected_item == null)
                yield break;

            switch (b.btn_type)
            {
                case UI_ItemGrid_Desc_Button.ButtonType.Break:
                    UI_Popup.Spawn_BreakItem(selected_item, 1);
                    break;
                case UI_ItemGrid_Desc_Button.ButtonType.Select:

                    // Select acts by forge type: type 1 feeds the enchant window, type 2 handles
                    // type-25 gems, type 5 sets a type-23 socket stone, type 4 feeds the decompose
                    // window, and type 3 does nothing.
                    switch (cur_forge_type)
                    {
                        case 1:
                            if (selected_item.category == 1)
                            {
                                Item equip_item = UI_Enchant.instance.equip_slot.game_item;

                                // Example: a target of grade 2, tier 3 with a material of grade 3,
                                // tier 3 warns. A grade-3 material of tier 2 passes both grade
                                // checks and is accepted unless it has a gem in socket 1.
                                if (equip_item.grade < selected_item.grade &&
                                    equip_item.tier <= selected_item.tier)
                                {
                                    UI_Popup.Spawn_WarningEnchantItemGrade(selected_item);
                                }
                                else if (equip_item.grade == selected_item.grade &&
                                         equip_item.tier <= selected_item.tier &&
                                         equip_item.enchant_hyper < selected_item.enchant_hyper)
                                {
                                    UI_Popup.Spawn_WarningEnchantItemGrade(selected_item);
                                }
                                else if (selected_item.GetSocket(1) != null)
                                {
                                    UI_Popup.Spawn_WarningEnchantItemAttached(selected_item);
                                }
                                else
                                {
                                    UI_Enchant.instance.SetMaterialItem(selected_item);
                                }
                            }
                            else if (selected_item.category == 3)
                            {
                                UI_Enchant.instance.SetMaterialItem(selected_item);
                            }
                            else if (selected_item.category == 6)
                            {
                                // A gem warns only when its tier is above the target's tier.
                                if (UI_Enchant.instance.equip_slot.game_item.tier < selected_item.tier)
                                {
                                    UI_Popup.Spawn_WarningEnchantItemGrade(selected_item);
                                }
                                else
                                {
                                    UI_Enchant.instance.SetMaterialItem(selected_item);
                                }
                            }
                            break;
                        case 2:
                            if (selected_item.item_type == 25)
                            {
                                // With the enchant window open in EnchantStone mode, the gem
                                // becomes a material after the tier check. In any other state the
                                // change-stone popup opens.
                                if (UI_Enchant.instance.gameObject.activeSelf == true)
                                {
                                    if (UI_Enchant.instance.GetEnchantType() == UI_Enchant.Enchant_Type.EnchantStone)
                                    {
                                        if (UI_Enchant.instance.equip_slot.game_item.tier < selected_item.tier)
                                        {
                                            UI_Popup.Spawn_WarningEnchantItemGrade(selected_item);
                                            yield break;
                                        }
                                        else
                                        {
                                            UI_Enchant.instance.SetMaterialItem(selected_item);
                                            yield break;
                                        }
                                    }
                                }

                                UI_Popup_ChangeStone.Spawn_ChangeSocketStone(selected_item);
                            }
                            break;
                        case 5:
                            if (selected_item.item_type == 23)
                            {
                                UI_Enchant.instance.SetSocketStone(selected_item);
                                yield break;
                            }
                            break;
                        case 3:
                            break;
                        case 4:
                            if (selected_item.category == 1)
                            {
                                UI_Decompose.instance.SetEquipmentItem(selected_item);
                                yield break;
                            }
                            break;
                    }
                    break;
                case UI_ItemGrid_Desc_Button.ButtonType.Storage:
                    JsonDic dics_sock = new JsonDic();
                    yield return GameRoot.instance.ItemStorage(selected_item.serial, dics_sock);
                    break;
                case UI_ItemGrid_Desc_Button.ButtonType.Use:
                    JsonDic dics_use = new JsonDic();
                    yield return GameRoot.instance.ItemUseConsumables(selected_item.serial, dics_use);
                    break;
                case UI_ItemGrid_Desc_Button.ButtonType.Open:
                    JsonDic serial = new JsonDic();
                    {
                        // -1 marks that no key was found. Grade-1 chests open with serial 0; other
                        // chests need a type-13 potion whose key_grade equals the chest's grade,
                        // and the first match is used.
                        long empty_serial = -1;

                        if (selected_item.grade == 1)
                        {
                            empty_serial = 0;
                        }
                        else
                        {
                            Item[] items = cur_inventory.GetPotions(13);

                            foreach (Item item_potion in items)
                            {
                                if (selected_item.grade == item_potion.key_grade)
                                {
                                    empty_serial = item_potion.serial;
                                    break;
                                }
                            }
                        }


                        // Without a key, no request is sent.
                        if (empty_serial == -1)
                            yield break;


                        yield return GameRoot.instance.ChestOpen(selected_item.serial, empty_serial, serial);

                        // On success only the first entry of _items is shown, and its tier chooses
                        // the open-chest presentation.
                        if (serial.GetString("result") == "ok")
                        {
                            List<object> items = serial.GetArray("_items");
                            Item item = new Item();
                            item.InitItemWithJsonData((JsonDic)items[0]);
                            UI_OpenChest.instance.Show(item.tier);

                            UI_OpenChest.instance.SetItem(item);
                        }
                    }
                    break;
                case UI_ItemGrid_Desc_Button.ButtonType.SocketStone:
                    UI_MakeSocketStone.instance.Show();
                    UI_MakeSocketStone.instance.SetMatrialItem(selected_item);

                    SetItemForgeBoxType(2);
                    break;
                case UI_ItemGrid_Desc_Button.ButtonType.Sell:
                    // Stackable items open the count popup, and single items go to the sell popup.
                    if (!selected_item.IsStack())
                        UI_Popup_Buy.Spawn_SellEquipItem(selected_item);
                    else
                        UI_Popup_StackCount.instance.Show(selected_item);
                    break;
            }

            yield break;
        }

        public int Get_UI_InventoryRevisionID()
        {
            return revision_id;
        }

        /// <summary>
        /// Restricts the grid to one item type and grade and clears the deactivate list. It then
        /// rebuilds and reselects the previously selected item by serial.
        /// </summary>
        public void SetActivate_OnlyThisType(int item_type, int item_grade)
        {
            deactivate_item_types.Clear();
            activate_item_type = item_type;
            activate_item_grade = item_grade;


            if (selected_item_slot != null && selected_item_slot.game_item != null)
            {
                long cache_serial = selected_item_slot.game_item.serial;

                RefreshItemBox();

                foreach (UI_ItemSlot slot in slots)
                {
                    if (slot.game_item != null)
                    {
                        if (slot.game_item.serial == cache_serial)
                        {
                            // The base handler is used here, so the affordance checks and any
                            // queued job in the override do not run again after RefreshItemBox has
                            // already reselected.
                            base.OnSlotSelChanged(slot);
                            break;
                        }
                    }
                }
            }
            else
            {
                RefreshItemBox();
            }
        }

        /// <summary>
        /// Behaves like SetActivate_OnlyThisType with the grade fixed at 0.
        /// </summary>
        public void SetActivate_OnlyEnchantedItem_n_SetID(int set_id, int item_type)
        {
            deactivate_item_types.Clear();
            activate_item_type = item_type;
            activate_item_grade = 0;
            
            
            if (selected_item_slot != null && selected_item_slot.game_item != null)
            {
                long cache_serial = selected_item_slot.game_item.serial;

                RefreshItemBox();

                foreach (UI_ItemSlot slot in slots)
                {
                    if (slot.game_item != null)
                    {
                        if (slot.game_item.serial == cache_serial)
                        {
                            base.OnSlotSelChanged(slot);
                            break;
                        }
                    }
                }
            }
            else
            {
                RefreshItemBox();
            }
        }

        public void SetDeactivate_ThisTypes(List<int> type_list)
        {
            deactivate_item_types.Clear();
            // The previous list is emptied, and the given list is then kept by reference rather
            // than copied.
            deactivate_item_types = type_list;

            RefreshItemBox();
        }

        /// <summary>
        /// Shows or hides the op value on the slot with the given serial. Hiding sets revision_lock
        /// so rebuilds wait. Showing clears the lock and sets revision_id to -1, so the next
        /// Check_n_Refresh rebuilds. If no slot holds the serial, nothing changes.
        /// </summary>
        public void ShowSlotitemOpValue(long item_uid, bool bShow)
        {
            if (slots == null)
                return;

            foreach (UI_ItemSlot slot in slots)
            {
                if (slot.game_item != null)
                {
                    if (slot.game_item.serial == item_uid)
                    {
                        slot.op_value.gameObject.SetActive(bShow);

                        if (bShow)
                        {
                            revision_lock = false;
                            revision_id = -1;
                        }
                        else
                            revision_lock = true;

                        break;
                    }
                }
            }
        }

		public override void OnSlotSelChanged(UI_ItemSlot new_slot)
		{
            base.OnSlotSelChanged(new_slot);

            // slot 선택 변경시 호출됨. -> 만약 faildClick의 경우라면 new_slot은 null이다.
            if (new_slot == null)
                return;

            // After the base handler, the two check marks reflect the new selection through the
            // affordance checker.
            check_equip.gameObject.SetActive( AffordanceChecker.instance.equipable_item.IsUpperGradeEquip( selected_item_slot.game_item ) );
            check_enchant.gameObject.SetActive( AffordanceChecker.instance.equipable_item.CanEnchant( selected_item_slot.game_item ) );

            // The decompose button is grayed and disabled until its tutorial step is open.
            if (Daily.Tutorial.instance.IsOpened(Daily.Tutorial.Step.forge_decompose) == false)
            {
                frame_btn_decompose.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                btn_decompose.btn_enable = false;
            }
            else
            {
                frame_btn_decompose.SetShader(Shader.Find("DSCommon/UI/Basic"));
                btn_decompose.btn_enable = true;
            }

            // Equipment with a gem in socket 1 labels the socket button as a change; everything
            // else labels it as an insert.
            if (new_slot.game_item.IsEquipment() == true && new_slot.game_item.GetSocket(1) != null)
            {
                txt_btn_socket.SetText(MultiLangTable.GetString("SMITH_CHANGE_STONE"));
            }
            else
            {
                txt_btn_socket.SetText(MultiLangTable.GetString("SMITH_EQUIP_STONE"));
            }

            // The equip button reads as reforge when the item is not usable at the character's
            // level.
            if (new_slot.game_item.IsUsableAt(cur_character.level) == true)
            {
                txt_btn_equip.SetText(MultiLangTable.GetString("INVENTORY_ITEM_INFO_EQUIP"));
            }
            else
            {
                txt_btn_equip.SetText(MultiLangTable.GetString("SMITH_REFORGE_BUTTON"));
            }




            if (cur_forge_type == 10)
            {                
                desc_equip.ShowSmithMenu(true);
            }

            // The job is copied and cleared before dispatch, so it runs only once even if the
            // handler leads to another selection change.
            if (post_open_job != PostJobType.nothing)
            {
                PostJobType job = post_open_job;
                post_open_job = PostJobType.nothing;
                
                SetSelectJob(job);
            }
        }

        /// <summary>
        /// Calls the matching button handler with a null button. The nothing and unknown jobs do
        /// nothing. The handlers read selected_item_slot or desc_equip, so a slot must be selected
        /// first.
        /// </summary>
        public void SetSelectJob(PostJobType job)
        {
            switch (job)
            {
                case PostJobType.enchant_equip:
                    OnBtnEnchant(null);
                    break;
                case PostJobType.decompose_equip:
                    OnBtnDecompose(null);
                    break;
                case PostJobType.enchant_socketsotne:
                    OnBtnInEquipEnchantSocket(null);
                    break;
                case PostJobType.change_socket_option:
                    OnBtnInEquipChangeOption(null);
                    break;
                case PostJobType.change_socket:
                    OnBtnManageSocket(null);
                    break;
                case PostJobType.pop_socket:
                    OnBtnInEquipUnEquip(null);
                    break;
                case PostJobType.socket_manage:
                    OnBtnManageGem(null);
                    break;
                case PostJobType.reforge:
                    OnBtnReforge(null);
                    break;
            }
        }
        #endregion

        #region Select List Method
        /// <summary>
        /// Returns true only when the serial was newly added. A duplicate is ignored and returns
        /// false.
        /// </summary>
        public bool AddSelectedItem(long item_uid)
        {
            if (list_select_item.Contains(item_uid) == false)
            {
                list_select_item.Add(item_uid);
                return true;
            }
            return false;
        }

        public void DelSelectedItem(long item_uid)
        {
            if (list_select_item.Contains(item_uid) == true)
            {
                list_select_item.Remove(item_uid);
            }
        }

        /// <summary>
        /// Also drops the display snapshot, so ShowItemAboutReForge falls back to the whole
        /// inventory.
        /// </summary>
        public void ClearSelectedItem()
        {
            list_select_item.Clear();
            list_display_item.Clear();
        }

        public bool IsSelectedItem(long item_uid)
        {
            return list_select_item.Contains(item_uid);
        }

        public void SetRevisonLock(bool b)
        {
            revision_lock = b;
        }

        /// <summary>
        /// Replaces the snapshot with the items of all non-empty slots, in slot order.
        /// </summary>
        public void SetDisplayItemList()
        {
            list_display_item.Clear();

            foreach (UI_ItemSlot slot in slots)
            {
                if (slot.game_item == null)
                    continue;

                list_display_item.Add(slot.game_item);
            }
        }

        public Item[] GetDisplayItemList()
        {
            return list_display_item.ToArray();
        }

        public void SetSlotReserve(long item_uid, bool reserve)
        {
            // foreach casts each slot to UI_ForgeItemSlot. Only the first slot holding the serial
            // changes.
            foreach (UI_ForgeItemSlot item_slot in slots)
            {
                if (item_slot.game_item == null)
                    continue;

                if (item_slot.game_item.serial == item_uid)
                {
                    item_slot.SetSlotReserve(reserve);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first slot holding the serial, skipping null and empty slots. Returns null
        /// when none matches.
        /// </summary>
        public UI_ForgeItemSlot FindItemSlot(long item_uid)
        {
            foreach (UI_ForgeItemSlot item_slot in slots)
            {
                if (item_slot == null)
                    continue;

                if (item_slot.game_item == null)
                    continue;
                

                if (item_slot.game_item.serial == item_uid)
                {
                    return item_slot;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the base grid's scroll target to the slot's row and marks the grid for rearranging.
        /// A null slot is ignored.
        /// </summary>
        public void SetItemScrollToTop( UI_ItemSlot slot)
        {
            if (slot == null)
                return;

            force_scroll_to_item = slot.owner;
            force_scroll_to_top = true;
            MarkRearrange();
        }
        #endregion

        #region SocketUnequip Effect

        /// <summary>
        /// Spawns the unequip effect on the first socket slot of desc_equip_new and parents it to
        /// that board. A spawn that yields no effect ends without further steps.
        /// </summary>
        IEnumerator _ShowUnEquipGemEffect()
        {
            GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult result = new GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult();
            yield return GarriNex.Effect.Effect_BasicParam.Spawn("ui_soket_unequip", TelteLor.Scene.AssetType.Level1, desc_equip_new.socket_slots[0].board.transform, desc_equip_new.socket_slots[0].board.transform, result);
            if (result.effect_result == null)
                yield break;

            result.effect_result.transform.parent = desc_equip_new.socket_slots[0].board.transform;

            yield break;
        }

        public void ShowUnEquipEffect()
        {
            StartCoroutine(_ShowUnEquipGemEffect());
        }
        #endregion

        #region compare
        /// <summary>
        /// Orders by dic_sort_equip rank, then by name using a case-sensitive, culture-sensitive
        /// compare. Both item types must have an entry in the table, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public class CompareEquipForSlot : IComparer<Item>
        {
            public int Compare(Item a, Item b)
            {
                if (UI_ForgeItemBox.instance.dic_sort_equip[a.item_type] < UI_ForgeItemBox.instance.dic_sort_equip[b.item_type])
                {
                    return -1;
                }
                else if (UI_ForgeItemBox.instance.dic_sort_equip[a.item_type] > UI_ForgeItemBox.instance.dic_sort_equip[b.item_type])
                {
                    return 1;
                }
                else
                {
                    return String.Compare(a.name, b.name, false);
                }
            }
        }

        /// <summary>
        /// Orders ascending by category, tier, grade and enchant_hyper, then descending by
        /// item_type, socket_option and star, then ascending by enchant_level.
        /// </summary>
        public class CompareEquipForViewReverse : IComparer<Item>
        {
            public int Compare(Item a, Item b)
            {
                if (a.category < b.category)
                {
                    return -1;
                }
                else if (a.category > b.category)
                {
                    return 1;
                }
                else if (a.tier < b.tier)
                {
                    return -1;
                }
                else if (a.tier > b.tier)
                {
                    return 1;
                }
                else if (a.grade < b.grade)
                {
                    return -1;
                }
                else if (a.grade > b.grade)
                {
                    return 1;
                }
                else if (a.enchant_hyper < b.enchant_hyper)
                {
                    return -1;
                }
                else if (a.enchant_hyper > b.enchant_hyper)
                {
                    return 1;
                }
                else if (a.item_type > b.item_type)
                {
                    // A larger item_type sorts first. Example: two items equal up to enchant_hyper
                    // with types 3 and 5 put the type-5 item ahead.
                    return -1;
                }
                else if (a.item_type < b.item_type)
                {
                    return 1;
                }
                else if (a.info.socket_option > b.info.socket_option)
                {
                    return -1;
                }
                else if (a.info.socket_option < b.info.socket_option)
                {
                    return 1;
                }
                else if (a.info.star > b.info.star)
                {
                    return -1;
                }
                else if (a.info.star < b.info.star)
                {
                    return 1;
                }
                else if (a.enchant_level < b.enchant_level)
                {
                    return -1;
                }
                else if (a.enchant_level > b.enchant_level)
                {
                    return 1;
                }

                // Items still tied fall back to their dic_sort_equip ranks when both types have
                // one. Otherwise they compare equal.
                if (UI_ForgeItemBox.instance.dic_sort_equip.ContainsKey(a.item_type) == true)
                {
                    if (UI_ForgeItemBox.instance.dic_sort_equip.ContainsKey(b.item_type) == true)
                    {
                        if (UI_ForgeItemBox.instance.dic_sort_equip[a.item_type] < UI_ForgeItemBox.instance.dic_sort_equip[b.item_type])
                            return -1;
                        if (UI_ForgeItemBox.instance.dic_sort_equip[a.item_type] > UI_ForgeItemBox.instance.dic_sort_equip[b.item_type])
                            return 1;
                    }
                }

                return 0;
            }
        }
        #endregion
    }

}
