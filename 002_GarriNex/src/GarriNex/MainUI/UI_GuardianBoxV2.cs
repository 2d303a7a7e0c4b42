using UnityEngine;
using System.Collections.Generic;

using TelteLor;
using TelteLor.UI;

using Guardian = A.Guardian;
using InventoryItem = A.GameItem;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The guardian box, the Dock building's screen: the list of the user's guardians (its board,
    /// sorted by its sort manager) with the selected one's description, and the ways to the other
    /// guardian screens: enchant, change into crystal points, the crystal shop, the comment board.
    /// </summary>
    public class UI_GuardianBoxV2 : PopupPanel
    {
        /// <summary>
        /// A description's button with its label and its trigger mark (something can be done now).
        /// </summary>
        [System.Serializable]
        public class StateButton
        {
            public ButtonControl btn;
            public TextLabel label;
            public MeshSprite trigger;

            public GameObject gameObject
            {
                get { return btn.gameObject; }
            }

            public Collider col
            {
                get { return btn.col; }
            }

            public bool btn_enable
            {
                get { return btn.btn_enable; }
                set { btn.btn_enable = value; }
            }

            public string text
            {
                set { label.SetText(value); }
            }

            public void SetCallback(GameObject obj, string callback_name)
            {
                btn.SetCallback(obj, callback_name);
            }

            public void SetActiveTrigger(bool b)
            {
                if (trigger != null)
                    trigger.gameObject.SetActive(b);
            }
        }

        private static UI_GuardianBoxV2 _instance;
        public static UI_GuardianBoxV2 instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_GuardianBoxV2", typeof(GameObject)));
                    obj.name = "UI_GuardianBoxV2";
                    _instance = obj.GetComponent<UI_GuardianBoxV2>();
                    MainUI_AttachData.AttachToCamera(_instance);
                    _instance.InitSingleton();
                }
                return _instance;
            }
        }

        public UI_Guardian_BoardV2 guardian;
        public UI_GuardianEquipManager equip_manager;
        public UI_CashSummon cash_summon;
        public UI_Guardian_Item display_slot;
        public UI_TabButton[] tabs;
        // 이사벨 탭: 레시피로 가디언을 만드는 진화 보드, 만들 수 있는 레시피가 있으면 탭에 표시
        public UI_Isabel_board isabel;
        public MeshSprite trigger_tab_isabel;
        public const int TAB_ISABEL = 2;

        // The list's tabs (guardians, runes) as the tutorial names them.
        public UI_TabButton[] tab_list_sel
        {
            get { return tabs; }
        }

        public ButtonControl btn_close;
        public ButtonControl btn_change_crystal;
        public ButtonControl btn_crystal_shop;
        public ButtonControl btn_message_board;
        public ButtonControl btn_select_guardian_material;
        public StateButton btn_guardian_growth;
        public StateButton btn_guardian_return;
        public StateButton btn_guardian_sell;
        // The guardian tutorial's buttons for an enchant stone and a rune taken from the list: the
        // list holds guardians only, so the view keeps them hidden and they have no callback.
        public ButtonControl btn_select_ston_material;
        public ButtonControl btn_rune_mat_equip;

        // The selected guardian's evolve button (its description's) as the guardian tutorial names it.
        public StateButton btn_guardian_evolve
        {
            get { return ((UI_Guardian_Desc_Guardian)guardian.desc_guardian).btn_evolve; }
        }

        // The selected guardian's enchant button (its description's).
        public ButtonControl btn_enchant
        {
            get { return ((UI_Guardian_Desc_Guardian)guardian.desc_guardian).btn_enchant.btn; }
        }

        UI_Tutorial_Actor tutorial_callback;

        int cur_tab = 0;
        bool tab_select_enable = true;
        Dictionary<long, bool> used_material_guardians = new Dictionary<long, bool>();
        Dictionary<long, bool> used_material_items = new Dictionary<long, bool>();

        void InitSingleton()
        {
            gameObject.SetActive(false);
            guardian.box = this;
            isabel.parent_obj = gameObject;
            isabel.gameObject.SetActive(false);
            cash_summon.SendMessage("InitSingleton");
            equip_manager.Hide();
            btn_close.SetCallback(gameObject, "OnBtnClose");
            btn_enchant.SetCallback(gameObject, "OnBtnEnchant");
            btn_change_crystal.SetCallback(gameObject, "OnBtnChangeCrystal");
            btn_crystal_shop.SetCallback(gameObject, "OnBtnCrystalShop");
            btn_message_board.SetCallback(gameObject, "OnBtnMessageBoard");
            btn_select_guardian_material.SetCallback(gameObject, "OnBtnSelectGuardianMaterial");
            foreach (UI_TabButton tab in tabs)
                tab.SetCallback(gameObject, "OnBtnTab");
        }

        public void Show()
        {
            if (gameObject.activeSelf)
                return;

            gameObject.SetActive(true);
            InputModule.LayerUp();
            BaseControl.SetInputLayer(transform, InputModule.layer);
            FadeIn();
            BgManager.HideMainHud_Bottom();

            SetTab(0, false);
            SetShowType(UI_Guardian_BoardV2.ShowType.Menu);
            guardian.Refresh(false);
            RefreshButtons();
            cash_summon.Show();
        }

        public void Hide()
        {
            if (!gameObject.activeSelf)
                return;

            if (UI_GuardianEnchantV2.IsVisible())
                UI_GuardianEnchantV2.instance.Hide();
            InputModule.LayerDown();
            BgManager.instance.EndGuardian();
            FadeOut();
        }

        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
                gameObject.SetActive(false);
        }

        public void SetTab(int index, bool by_touch)
        {
            if (by_touch && !tab_select_enable)
                return;

            cur_tab = index;
            for (int i = 0; i < tabs.Length; i++)
                tabs[i].SetCheck(i == index);

            // The isabel tab shows the evolution board in place of the list.
            isabel.gameObject.SetActive(index == TAB_ISABEL);
            guardian.gameObject.SetActive(index != TAB_ISABEL);
            if (index == TAB_ISABEL)
            {
                equip_manager.Hide();
                isabel.Init();
                RefreshButtons();
                return;
            }

            guardian.list_type = index;
            guardian.SetShowType(guardian.GetShowType());
        }

        public void TabSelectEnable(bool b)
        {
            tab_select_enable = b;
            foreach (UI_TabButton tab in tabs)
                tab.btn_enable = b;
        }

        public void SetShowType(UI_Guardian_BoardV2.ShowType type)
        {
            guardian.SetShowType(type);
            if (type == UI_Guardian_BoardV2.ShowType.Menu)
            {
                used_material_guardians.Clear();
                used_material_items.Clear();
                foreach (UI_Guardian_Item slot in guardian.GetSlots())
                    slot.SetSlotReserve(false);
            }
            RefreshButtons();
        }

        public void ClearSelectedGuardian()
        {
            guardian.Refresh(false);
            RefreshButtons();
        }

        public void PostSelectGuardian(Guardian g)
        {
            guardian.Refresh(false);
            guardian.PostSelectGuardian(g);
            RefreshButtons();
        }

        /// <summary>
        /// The buttons follow the selected guardian.
        /// </summary>
        public void OnGuardianSelected(UI_Guardian_Item slot)
        {
            if (slot.GetGuardian() != null)
            {
                equip_manager.Show(slot.GetGuardian());
                SetDisplayFirstGuardian(slot.GetGuardian());
            }
            RefreshButtons();
        }

        /// <summary>
        /// The guardian (or the guardian stone) shown large beside the list.
        /// </summary>
        public void SetDisplayFirstGuardian(Guardian g)
        {
            display_slot.Setup(g);
        }

        public void SetDisplayGuardianStone(InventoryItem item)
        {
            display_slot.Setup(item);
        }

        public void ShowSummonAndEquip()
        {
            RefreshButtons();
        }

        void RefreshButtons()
        {
            UI_Guardian_Item slot = guardian.GetSelectedGuardianSlot();
            Guardian g = slot != null ? slot.GetGuardian() : null;
            bool menu = guardian.GetShowType() == UI_Guardian_BoardV2.ShowType.Menu;

            btn_enchant.btn_enable = menu && g != null;
            btn_change_crystal.btn_enable = menu && g != null;
            btn_message_board.btn_enable = menu && g != null;
            btn_select_guardian_material.gameObject.SetActive(!menu);
            btn_select_guardian_material.btn_enable = !menu && g != null && slot.IsUseable;
            btn_guardian_growth.SetActiveTrigger(g != null && IsGuardianEnchantTriggered(g));
        }

        /// <summary>
        /// Marks a guardian in the list as taken (or given back) as an enchant material.
        /// </summary>
        public void SetUseMatarialGuardian(Guardian g, bool use)
        {
            used_material_guardians[g.uid] = use;
            UI_Guardian_Item slot = guardian.FindSlot(g);
            if (slot != null)
                slot.SetSlotReserve(use);
            RefreshButtons();
        }

        public void SetUseMatarialItem(InventoryItem item, bool use)
        {
            used_material_items[item.item_uid] = use;
        }

        public bool IsUsedMaterial(Guardian g)
        {
            bool used;
            return used_material_guardians.TryGetValue(g.uid, out used) && used;
        }

        /// <summary>
        /// An enchant grade is left and another guardian of its evolution group can be the
        /// material.
        /// </summary>
        public bool IsGuardianEnchantTriggered(Guardian g)
        {
            if (!Guardian.CanReinforce(g))
                return false;

            foreach (Guardian other in GuardianManager.instance.GetGuardians())
            {
                if (other.uid != g.uid && other.GetEvolveGroup() == g.GetEvolveGroup() && GuardianManager.instance.CheckUsable(other.uid) == null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// At its enchant capacity, a higher grade of its evolution group is next and another
        /// guardian of its grade can be the evolution's material.
        /// </summary>
        public bool IsGuardianEvolveTriggered(Guardian g)
        {
            if (Guardian.CanReinforce(g))
                return false;
            if (GarriNex.SandBox.RefGuardian.GetInstance().GetGuardianByEvolutionGroup(g.GetEvolveGroup(), g.GetGrade() + 1) == null)
                return false;

            return HasUsableOther(g, other => other.GetGrade() == g.GetGrade());
        }

        /// <summary>
        /// Below its level cap, with another guardian of its evolution group to feed it exp.
        /// </summary>
        public bool IsGuardianGrowthTriggered(Guardian g)
        {
            return Guardian.IsGrowable(g) && HasUsableOther(g, other => other.GetEvolveGroup() == g.GetEvolveGroup());
        }

        /// <summary>
        /// At the level cap of its last grade, with another guardian of the same kind to exceed it.
        /// </summary>
        public bool IsGuardianExceedTriggered(Guardian g)
        {
            if (Guardian.IsGrowable(g) || Guardian.IsExceedBlocked(g))
                return false;

            return HasUsableOther(g, other => other.GetRefId() == g.GetRefId());
        }

        bool HasUsableOther(Guardian g, System.Predicate<Guardian> match)
        {
            foreach (Guardian other in GuardianManager.instance.GetGuardians())
            {
                if (other.uid != g.uid && match(other) && GuardianManager.instance.CheckUsable(other.uid) == null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The tutorial's actor the guardian screens tell of their steps.
        /// </summary>
        public void SetGuardianTutorialCallback(UI_Tutorial_Actor actor)
        {
            tutorial_callback = actor;
        }

        public UI_Tutorial_Actor GetGuardianTutorialCallback()
        {
            return tutorial_callback;
        }

        /// <summary>
        /// The pieces and essences the bag holds, as the evolution board counts them.
        /// </summary>
        public AffordanceChecker.cache_essence_count EssenceCache
        {
            get { return AffordanceChecker.instance.essence_count; }
        }

        /// <summary>
        /// The isabel tab's mark: a recipe can be built now.
        /// </summary>
        public void RefrshAffordanceTriggerTabIsabel(bool b)
        {
            trigger_tab_isabel.gameObject.SetActive(b);
        }

        // 이사벨 보드의 선택: 레시피의 가디언이나 정수를 크게 보인다
        void OnSelChangeRecipe(UI_Guardian_Item slot)
        {
            SetDisplayFirstGuardian(slot.GetGuardian());
        }

        void OnSelChangeEssence(UI_Guardian_Item slot)
        {
            SetDisplayGuardianStone(slot.GetGuardianStone());
        }

        void OnSelectSameRecipe()
        {
            display_slot.Init();
        }

        void OnSelectSameEssence()
        {
            display_slot.Init();
        }

        Guardian GetSelectedGuardian()
        {
            UI_Guardian_Item slot = guardian.GetSelectedGuardianSlot();
            return slot != null ? slot.GetGuardian() : null;
        }

        void OnBtnClose(ButtonControl b)
        {
            Hide();
        }

        void OnBtnTab(ButtonControl b)
        {
            SetTab(((UI_TabButton)b).index, true);
        }

        void OnBtnEnchant(ButtonControl b)
        {
            Guardian g = GetSelectedGuardian();
            if (g == null)
                return;

            UI_GuardianEnchantV2.instance.Show();
            UI_GuardianEnchantV2.instance.Setup(g);
        }

        void OnBtnSelectGuardianMaterial(ButtonControl b)
        {
            Guardian g = GetSelectedGuardian();
            if (g == null || IsUsedMaterial(g) || g == UI_GuardianEnchantV2.instance.TargetGuardian)
                return;

            UI_GuardianEnchantV2.instance.AddMaterial(g);
        }

        void OnBtnChangeCrystal(ButtonControl b)
        {
            Guardian g = GetSelectedGuardian();
            if (g != null)
                GarriNex.Popup.UI_Popup_ChangeCrystal.instance.Show(g);
        }

        void OnBtnCrystalShop(ButtonControl b)
        {
            UI_CrystalShop.instance.Show();
        }

        void OnBtnMessageBoard(ButtonControl b)
        {
            Guardian g = GetSelectedGuardian();
            if (g != null)
                UI_GuardianMessageBoard.instance.Show(g);
        }
    }
}
