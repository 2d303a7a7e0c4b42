/*
 * Shows a crystal-shop popup as rows of item slots on a scrolling board, and also holds a reusable
 * sort-settings helper and a timed NPC speech bubble. The shop is a lazily created singleton:
 * first access instantiates a prefab and sends InitSingleton, and each Show rebuilds the list from
 * the point-shop record table by spawning rows from a template and filling slots by each record's
 * slot_id. Selection state is shared between OnSlotSelChanged and OnSameSlotSelClicked: the
 * selected slot, its row, one highlight sprite and the description panel picked by SelectDesc.
 * Hide clears that selection before fading out. SortHelper keeps a chosen sort component with a
 * signed direction, stores them in PlayerPrefs under a "where:what" key, and builds comparers that
 * try the chosen component first and then each reserved component in order. UI_DeckNpcSpeech runs
 * a small step machine in Update that shows a bubble two seconds after Setup and hides it three
 * seconds later.
 */
using System.Collections.Generic;

using UnityEngine;
using TelteLor;
using TelteLor.Scene;
using TelteLor.UI;

using GarriNex.SandBox;
using GarriNex.SandBox.GSpiType;
using GarriNex.DataEnum;
using GarriNex.Popup;

using Popup = GarriNex.Popup;
using AttitudeGuardian = A.Guardian;
using AttitudeItem = A.GameItem;
using AttitudeCharacter = A.PlayerCharacter;
using SPI_FriendGuardian = A.FriendGuardians.FriendGuardian;


namespace GarriNex.MainUI
{

/// <summary>
/// Scroll board whose base items array holds the spawned rows; clicks on slot colliders select or
/// deselect one slot at a time, and the selected slot's row carries the matching description panel.
/// </summary>
public class UI_CrystalShop : ScrollBoardControl
{
    public PopupPanel popup_panel;

    public ButtonControl btn_close;
    public ButtonControl btn_info;
    public ButtonControl btn_buy;

    /// <summary>
    /// Template row cloned through Pool for every shop row; its slots.Length sets how many slots
    /// each row holds, and it stays hidden itself.
    /// </summary>
    public UI_Guardian_RowV2 row_source;

    /// <summary>
    /// The four description panels are shared: SelectDesc picks one per slot, and only one is
    /// active and attached to a row at a time.
    /// </summary>
    public UI_Guardian_DescBase desc_guardian;
    public UI_Guardian_DescBase desc_rune;
    public UI_Guardian_DescBase desc_etc;
    public UI_Guardian_DescBase desc_guardian_piece;

    /// <summary>
    /// Shown only while a slot is selected, and aimed at the active description panel's board.
    /// </summary>
    public FrameBoard_Anchor pivot_btn;

    #region image
    public MeshSprite[] title_icon;

    public Texture[] cost_icons;
    public Texture[] frame_buy;

    public FrameBoard frame_in_desc_enchant;
    #endregion

    /// <summary>
    /// One highlight sprite for the whole board; it is reparented under the selected slot and
    /// parked, hidden, under scroll_root when nothing is selected.
    /// </summary>
    public MeshSprite ms_select_slot;

    public NumberTextLabel txt_my_crystal;
    public TextLabel txt_selected_item_price;

    private int prev_layer;

    private AttitudeCharacter cur_character;

    private int revision_id = 0;
    
    /// <summary>
    /// Rows made by the last MakeRows; the same array is also stored in the base items field that
    /// Process_ItemClick searches.
    /// </summary>
    UI_Guardian_RowV2[] row_items;
    /// <summary>
    /// Selected slot and its row are set together in OnSlotSelChanged and cleared together in
    /// OnSameSlotSelClicked; both are null while nothing is selected.
    /// </summary>
    protected UI_Guardian_Item selected_guardian_item;
    protected UI_Guardian_RowV2 selected_row;

    private static UI_CrystalShop _instance = null;
    /// <summary>
    /// Creates the popup on first access by loading the prefab, naming it and taking its component;
    /// only when the component is found is it attached to the camera, activated and sent
    /// InitSingleton.
    /// </summary>
    public static UI_CrystalShop instance {
        get {
            if (_instance == null) {
                GameObject g = GameObject.Instantiate(Resources.Load("ui/UI_CrystalShop", typeof(GameObject))) as GameObject;
                g.name = "UI_CrystalShop";
                _instance = g.GetComponent<UI_CrystalShop>();
                if (_instance != null) {
                    MainUI_AttachData.AttachToCamera(_instance);
                    g.SetActive(true);
                    // InitSingleton is private, so it is reached by message name; it deactivates
                    // the object again, so a fresh instance stays hidden until Show.
                    _instance.SendMessage("InitSingleton");
                }
            }
            return _instance;
        }
    }
    /// <summary>
    /// Reads the backing field directly, so asking for visibility never creates the popup.
    /// </summary>
    public static bool IsVisible() {
        if (_instance == null) {
            return false;
        }
        else {
            return _instance.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Button callbacks are bound by method name, so renaming OnBtnClose, OnBtnBuy or OnBtnInfo
    /// silently unbinds them.
    /// </summary>
    void InitSingleton() {
        this.gameObject.SetActive(false);
        
        btn_close.SetCallback(this.gameObject, "OnBtnClose");
        btn_buy.SetCallback(this.gameObject, "OnBtnBuy");
        btn_info.SetCallback(this.gameObject, "OnBtnInfo");
        pivot_btn.gameObject.SetActive(false);
        ms_select_slot.gameObject.SetActive(false);
    }

	/// <summary>
	/// Keeps the template row and all four description panels out of view so that only spawned rows
	/// and the one selected panel appear.
	/// </summary>
	private void HideSourceItem() {
		HideItem(new Component[]{row_source, desc_guardian, desc_rune, desc_etc, desc_guardian_piece});
	}
    
    public bool IsShow () {
        return this.gameObject.activeSelf;
    }

    /// <summary>
    /// Shows the account's money_crystalshop balance; SetupCrystalShop calls it on every rebuild.
    /// </summary>
    public void RefreshCrystalCount() {
        this.txt_my_crystal.SetValueNow(GarriNex.SandBox.Today.instance.GetAccount().money_crystalshop);
    }
        
    /// <summary>
    /// Returns at once when already active, so the list is rebuilt only when the popup opens; the
    /// rebuild happens before the input layers are set so the new rows get the current layer too.
    /// </summary>
    public void Show() {
        if (this.gameObject.activeSelf == true)
        {
            return;
        }
    
        this.gameObject.SetActive(true);
        popup_panel.FadeIn();
        UI_Chat.instance.HideChatWnd();

		this.MakeShopList();
        
        btn_close.SetInputLayer(TelteLor.InputModule.layer);
        btn_info.SetInputLayer(TelteLor.InputModule.layer);
		TelteLor.UI.BaseControl.SetInputLayer(this.transform, TelteLor.InputModule.layer);

        // Opening the shop clears the guardian box selection, hides its equip manager, switches it
        // to tab 0 and hides the cash summon window; Hide restores part of this.
        UI_GuardianBoxV2.instance.ClearSelectedGuardian();
        UI_GuardianBoxV2.instance.equip_manager.Hide();
        UI_GuardianBoxV2.instance.SetTab(0, false);

        UI_CashSummon.instance.Hide();
    }

    /// <summary>
    /// Deselects first so the highlight and description panel go back to rest before the fade-out.
    /// </summary>
    public void Hide() {
        if(this.selected_guardian_item != null) {
            this.OnSameSlotSelClicked();
        }
        popup_panel.FadeOut();

        // The guardian box is restored only when it is open and not itself closing: its selected
        // slot's guardian is shown again, or its guardian stone when there is no guardian, and the
        // cash summon window reappears.
        if(UI_GuardianBoxV2.instance.gameObject.activeSelf && !UI_GuardianBoxV2.instance.IsFadingOut()) { //닫히는 상황이 아닌데
            UI_Guardian_Item current_guardian_slot = UI_GuardianBoxV2.instance.guardian.GetSelectedGuardianSlot();
            if (current_guardian_slot != null) {
                if (current_guardian_slot.GetGuardian() != null) {
                    UI_GuardianBoxV2.instance.equip_manager.Show(current_guardian_slot.GetGuardian());
                    UI_GuardianBoxV2.instance.SetDisplayFirstGuardian(current_guardian_slot.GetGuardian());
                    UI_GuardianBoxV2.instance.equip_manager.Show();
                }
                else if (current_guardian_slot.GetGuardianStone() != null && current_guardian_slot.GetGuardianStone().IsGuardianStone()) {
                    UI_GuardianBoxV2.instance.SetDisplayGuardianStone (current_guardian_slot.GetGuardianStone());
                }
            }

            UI_CashSummon.instance.Show();
        }
    }

    /// <summary>
    /// Deactivates only at the end of a fade-out; the object stays active through a fade-in and
    /// through the fading itself.
    /// </summary>
    public void OnFadeEnd(bool is_fade_out) {
        if(is_fade_out) {
            this.gameObject.SetActive(false);
        }
    }


    public void OnBtnClose(ButtonControl b) {
        Hide();
    }
    /// <summary>
    /// With nothing selected the button does nothing; otherwise the selected slot goes to the
    /// purchase popup.
    /// </summary>
    public void OnBtnBuy(ButtonControl b) {
        
        if (selected_guardian_item != null)
        {
            UI_Popup_BuyCrystalShop.instance.Show(selected_guardian_item);
        }

    }

    public void OnBtnInfo(ButtonControl b)
    {
        UI_ContentsGuide.instance.ShowDirectGuide(2, 5, 1, 0);

    }



    /// <summary>
    /// Guardian slots get desc_guardian; stone slots get desc_rune for runes, desc_guardian_piece
    /// for lucky scrolls and piece boxes, and desc_etc for any other kind; empty slots get
    /// desc_etc. Opening and closing both look up the panel here, so a slot must map to the same
    /// panel for as long as it stays selected.
    /// </summary>
    UI_Guardian_DescBase SelectDesc(UI_Guardian_Item slot) {
        if(slot.GetGuardian() != null) {
            return this.desc_guardian;
        }
        else if(slot.GetGuardianStone() != null) {
            switch(slot.GetGuardianStone().GetItemKind()) {
                case GSpiItemKind.en_Item_Kind_Rune:
                    return this.desc_rune;
                case GSpiItemKind.en_Item_Kind_Lucky_Guardian_Scroll:
                case GSpiItemKind.en_Item_Kind_Guardian_PieceBox:
                    return this.desc_guardian_piece;
                default:
                    return this.desc_etc;
            }
        }
        else {
            return this.desc_etc;
        }
    }

	/// <summary>
	/// Old rows are removed before SetupCrystalShop makes new ones, so rows from a previous opening
	/// don't pile up.
	/// </summary>
	public void MakeShopList() {
		this.HideSourceItem();
		this.RemoveAllItems();

        SetupCrystalShop();
	}

    #region make
    /// <summary>
    /// Rounds up to whole rows and returns the number of slots made. With 4 slots per row and 10
    /// items: (10 + 4 - 1) / 4 = 3 rows, giving 12 slots. With 0 items it returns 0 with an empty
    /// list and leaves row_items and items as they were.
    /// </summary>
    int MakeRows(int slot_len, out List<UI_Guardian_Item> maked_slots) {
        maked_slots = new List<UI_Guardian_Item>();
        List<UI_Guardian_RowV2> maked_rows = new List<UI_Guardian_RowV2>();
        
        int total_row = (slot_len + this.row_source.slots.Length - 1) / this.row_source.slots.Length;
        if(total_row > 0) {
            for(int i=0; i<total_row; i++) {
                // The clone comes from the hidden template, so it has to be activated before it is
                // attached under scroll_root.
                var row_guardian = Pool.Spawn(this.row_source.transform).gameObject;
                row_guardian.gameObject.SetActive(true);
                ChildAttachData.AttachToParent(scroll_root, row_guardian);

                UI_Guardian_RowV2 row = row_guardian.GetComponent<UI_Guardian_RowV2>();
                // These back-references are what OnSlotSelChanged follows (owner2) to find a
                // slot's row.
                row.owner = this;
                foreach(UI_Guardian_Item item in row.slots) {
                    item.owner2 = row;
                }
                maked_slots.AddRange(row.slots);
                maked_rows.Add(row);
            }

            this.row_items = maked_rows.ToArray();
            this.items = maked_rows.ToArray();
            return maked_slots.Count;
        }
        return 0;
    }


    /// <summary>
    /// Every made slot is hidden first, and then only the slots named by a record are shown, so a
    /// layout with gaps leaves the unnamed positions blank.
    /// </summary>
    void SetupCrystalShop() //최초 셋팅과 박스 리셋위해서 호출
    {
        RefreshCrystalCount();
        GarriNex.SandBox.RefGuardianPointShop.RefGuardianPointShop_Record[] cur_shop_tab_slots = GarriNex.SandBox.RefGuardianPointShop.instance.GetItemList();
        List<UI_Guardian_Item> maked_slots = null;
        int total_item = cur_shop_tab_slots.Length;
        
        int total_row = this.MakeRows(total_item, out maked_slots);
        foreach(UI_Guardian_Item slot in maked_slots)
        {
            slot.gameObject.SetActive(false);
        }
        
        foreach (var slotShopInfo in cur_shop_tab_slots)
        {
            // Records use 1-based slot_id, so slot_id 1 fills maked_slots[0]. A slot_id of 0 or
            // larger than the number of slots made makes the list indexer throw, and a repeated
            // slot_id lets the later record overwrite the earlier one in the same slot.
            int slot_id = slotShopInfo.slot_id - 1;
            maked_slots[ slot_id ].gameObject.SetActive(true);
            maked_slots[ slot_id ].SetCrystalShopInfo( slotShopInfo );

            // Runes and guardians get a display object built from product_ref_id and flagged as a
            // crystal-shop entry. Other product types get only the shop info set above.
            if (slotShopInfo.product_type == GarriNex.DataEnum.GSpiProduct.enProductType.syRuneItem)
            {
                AttitudeItem cur_rune = new AttitudeItem();
                cur_rune.set_item_resource((int)slotShopInfo.product_ref_id, 1);
                cur_rune.is_crystalshop_item = true;
                maked_slots[ slot_id ].Setup (cur_rune);
            }
            else if (slotShopInfo.product_type == GarriNex.DataEnum.GSpiProduct.enProductType.syGuardian) 
            {
                AttitudeGuardian cur_guardian = new AttitudeGuardian();
                cur_guardian.set_fresh((int)slotShopInfo.product_ref_id, 1, 0);
                cur_guardian.is_crystalshop_guardian = true;
                maked_slots[ slot_id ].Setup(cur_guardian);
            }
        }

        // Runs once every slot is filled, so the board lays out the finished rows.
        this.PostBuildItemList(); //재배치 완료
        popup_panel.ResetupFading();
    }
    #endregion


    /// <summary>
    /// The bottom flag is raised only for this one RearrangeNow and is then cleared, so later
    /// rearranges don't keep pinning to the bottom; smooth_scroll stays on.
    /// </summary>
    public void SetForceScrollBottom() {
        this.force_scroll_to_bottom = true;
        this.smooth_scroll = true;
        this.RearrangeNow();
        this.force_scroll_to_bottom = false;
    }

    /// <summary>
    /// Order matters: the old panel is found through SelectDesc on the old slot before
    /// selected_guardian_item is replaced, and the old row drops its panel before the new row
    /// attaches one. The board then scrolls the new row to the top.
    /// </summary>
    public virtual void OnSlotSelChanged(UI_Guardian_Item new_slot) {

        new_slot.select = this.ms_select_slot;
		this.ms_select_slot.transform.parent = new_slot.transform;
		this.ms_select_slot.transform.localPosition = Vector3.zero;

        if(this.selected_guardian_item != null) {
            UI_Guardian_DescBase now_desc = SelectDesc(this.selected_guardian_item);
            now_desc.gameObject.SetActive(false);
            this.selected_guardian_item.OnDeselected();
        }
        if(this.selected_row != null) {
            this.selected_row.DetachDesc();
        }

        UI_Guardian_DescBase new_desc = SelectDesc(new_slot);

        new_slot.OnSelected();
        this.selected_guardian_item = new_slot;
        // The base selected_item and selected_row are set to the same row; OnSameSlotSelClicked
        // tests selected_item to decide whether there is anything to clear.
        this.selected_item = this.selected_row = new_slot.owner2;
		new_desc.gameObject.SetActive(true);
        new_desc.Setup(this.selected_guardian_item);
        this.selected_row.AttachDesc(new_desc);
        this.force_scroll_to_item = this.selected_row;
        this.force_scroll_to_top = true;
        // Clipping is applied again over scroll_root's hierarchy so that the newly attached panel
        // is clipped like the rows.
        TelteLor.UI.Clipper.Setup_R(this.scroll_root.gameObject, this.clipper);

        pivot_btn.gameObject.SetActive(true);
        pivot_btn.SetTarget(new_desc.board);

        // The price uses the "N0" format, which groups digits with the current culture's separator
        // and drops decimals; for example 12000 shows as "12,000" under an English culture.
        txt_selected_item_price.SetText(this.selected_guardian_item.GetCrystalShopInfo().product_price.ToString("N0"));
    }
    /// <summary>
    /// Clears the selection. It runs both when the selected slot is clicked again and from Hide;
    /// the board scrolls so the row that held the selection returns to the top.
    /// </summary>
    public virtual void OnSameSlotSelClicked() {

		this.ms_select_slot.transform.parent = this.scroll_root.transform;
		this.ms_select_slot.transform.localPosition = Vector3.zero;
		this.ms_select_slot.gameObject.SetActive(false);

        pivot_btn.gameObject.SetActive(false);


        if (this.selected_item != null) {

            UI_Guardian_DescBase now_desc = SelectDesc(this.selected_guardian_item);
            now_desc.gameObject.SetActive(false);
            this.selected_guardian_item.OnDeselected();
            this.selected_row.DetachDesc();
            this.force_scroll_to_item = this.selected_row;
            this.force_scroll_to_top = true;

            this.selected_guardian_item.OnDeselected();
            this.selected_guardian_item = null;
            this.selected_item = this.selected_row = null;
        }
    }

    /// <summary>
    /// Ignores touches when there are no rows or when the touch is outside the clipper. It acts
    /// only when the collider under the touch equals col_start, then searches the rows' slots for
    /// that collider. Clicking the slot that is already selected deselects it, and clicking any
    /// other slot moves the selection there.
    /// </summary>
    protected override void Process_ItemClick(TouchData touch) {
        if(this.items == null) { //0개면 아무것도 선택하지 않은것
            return;
        }
        if(this.clipper.IsTouchInside(touch) == false) {
            return;
        }
        Collider onclickcollider = InputModule.HitCollider(touch.pos);
        if(this.col_start != null && onclickcollider == this.col_start) {
            UI_Guardian_Item found_slot = null;
            foreach(UI_Guardian_RowV2 row in this.items) { 
                foreach(UI_Guardian_Item slot in row.slots) {
                    if(slot.col == onclickcollider) {
                        found_slot = slot;
                        break;
                    }
                }
                if(found_slot != null) {
                    break;
                }
            }
            if(found_slot != null) {
                if (found_slot != this.selected_guardian_item) {
                    OnSlotSelChanged(found_slot);
                }
                else {
                    OnSameSlotSelClicked();
                }
            }
        }
    }

    public override void Update () {
        base.Update ();
    }

}

/// <summary>
/// Sorting settings shared by several lists: the chosen component with its signed direction, the
/// ordered reserved components used as fallbacks and as button definitions, and PlayerPrefs
/// persistence.
/// </summary>
[System.Serializable]
public class SortHelper {
    /// <summary>
    /// Values are saved to PlayerPrefs as integers, so renumbering a member changes what stored
    /// settings mean; 2 is unused.
    /// </summary>
    public enum SortType {
        common_grade = 0,
        common_series = 1,
        common_level = 3,
        guardian_class = 4,
    }

    [System.Serializable]
    public class SortButton {
        public SortType sort_type;
        public ButtonControl btn;
        public TextLabel label;
        public Transform selected;

        public void SetActive(bool active) {
            this.btn.gameObject.SetActive(active);
        }
        public void SetCallback(GameObject obj, string callback_name) {
            this.btn.SetCallback(obj, callback_name);
        }
        public bool btn_enable {
            get {return this.btn.btn_enable;}
            set {this.btn.btn_enable = value;}
        }
        public bool Selected {
            get {
                return selected.gameObject.activeSelf;
            }
            set {
                selected.gameObject.SetActive(value);
            }
        }
        /// <summary>
        /// Flips the marker's y scale only when its sign disagrees with the sign of value. For
        /// example, scale.y 1 with value -1 becomes -1, and a value of 0 counts as not positive.
        /// Nothing changes unless the button is Selected.
        /// </summary>
        public void SetSelectedValue(int value) {
            if(Selected) {
                Vector3 scale = this.selected.localScale;
                if((scale.y > 0) != (value > 0)) {
                    scale.y *= -1;
                    this.selected.localScale = scale;
                }
            }
        }
    }
    [System.Serializable]
    public class SortComponent {
        public SortType sort_type;
        public int value;
        public string text;
        public bool showed;

        #region single sort
        public int Compair(AttitudeGuardian g1, AttitudeGuardian g2) {
            return Compair(g1, g2, this.value);
        }
        /// <summary>
        /// Returns 0 on a tie so the caller moves on to the next component. With value 1, grade,
        /// level and class sort high first: grades 5 and 3 give (3 - 5) * 1 = -2, so g1 comes
        /// first. Series sorts low first, and a value of -1 reverses either order.
        /// </summary>
        public int Compair(AttitudeGuardian g1, AttitudeGuardian g2, int value) {
            switch(sort_type) {
                case SortType.common_grade:
                    if(g1.grade != g2.grade)
                        return (g2.grade - g1.grade) * value;
                    break;
                case SortType.common_series:
                    if(g1.series_id != g2.series_id)
                        return (g1.series_id - g2.series_id) * value;
                    break;
                case SortType.common_level:
                    if(g1.level != g2.level)
                        return (g2.level - g1.level) * value;
                    break;
                case SortType.guardian_class:
                    if(g1.guardian_class != g2.guardian_class || (g1.base_guardian_class == 2) != (g2.base_guardian_class == 2)) {
                        // A guardian whose base class is 2 (a crafted unit) sorts ahead of one
                        // whose base class is not, whatever the direction's sign and even of the
                        // same class (so the order stays transitive); between two of a kind the
                        // class decides.
                        if(g1.base_guardian_class == 2 && g2.base_guardian_class != 2) { //만들기 유닛은 항상 우선
                            return -1;
                        }
                        else if(g2.base_guardian_class == 2 && g1.base_guardian_class != 2) {
                            return 1;
                        }
                        else {
                            return (g2.guardian_class - g1.guardian_class) * value;
                        }
                    }
                    break;
            }
            return 0;
        }

        public int Compair(AttitudeItem i1, AttitudeItem i2) {
            return Compair(i1, i2, this.value);
        }
        /// <summary>
        /// Same as the guardian version except that guardian_class here sorts item_guardian_class
        /// low first when value is positive, and there is no base-class special case.
        /// </summary>
        public int Compair(AttitudeItem i1, AttitudeItem i2, int value) {
            switch(sort_type) {
                case SortType.common_grade:
                    if(i1.grade != i2.grade) {
                        return (i2.grade - i1.grade) * value;
                    }
                    break;
                case SortType.common_series:
                    if(i1.series_id != i2.series_id) {
                        return (i1.series_id - i2.series_id) * value;
                    }
                    break;
                case SortType.common_level:
                    if(i1.level != i2.level) {
                        return (i2.level - i1.level) * value;
                    }
                    break;
                case SortType.guardian_class:
                    if(i1.item_guardian_class != i2.item_guardian_class) {
                        return (i1.item_guardian_class - i2.item_guardian_class) * value;
                    }
                    break;
            }
            return 0;
        }

		#endregion
    }

    #region comparer
    /// <summary>
    /// The chosen component is compared with the caller's signed value, and a non-zero result wins.
    /// Otherwise the reserved components are tried in order, each with its own default value, and
    /// the first non-zero result is returned. The one-argument constructor leaves no chosen
    /// component, so only the reserved order applies.
    /// </summary>
    class CompairFriendGuardian : IComparer<SPI_FriendGuardian> {
        SortComponent selected_comp;
        int selected_value;
        public SortComponent[] reserved_components;
        public CompairFriendGuardian(SortComponent[] components) {
            this.selected_comp = null;
            this.reserved_components = components;
            
        }
        public CompairFriendGuardian(SortComponent selected, int value, SortComponent[] components) {
            this.selected_comp = selected;
            this.selected_value = value;
            this.reserved_components = components;
        }
        public int Compare(SPI_FriendGuardian x, SPI_FriendGuardian y) {
            int result = 0;

            if(this.selected_comp != null) {
                result = this.selected_comp.Compair(x, y, selected_value);
                if(result != 0) {
                    return result;
                }
            }

            foreach(SortComponent comp in this.reserved_components){
                result = comp.Compair(x, y);
                if(result != 0) {
                    break;
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Same two-stage comparison as CompairFriendGuardian, for guardians.
    /// </summary>
    class CompairGuardian : IComparer<AttitudeGuardian> {
        SortComponent selected_comp;
        int selected_value;
        public SortComponent[] reserved_components;
        public CompairGuardian(SortComponent[] components) {
            this.selected_comp = null;
            this.reserved_components = components;
        }
        public CompairGuardian(SortComponent selected, int value, SortComponent[] components) {
            this.selected_comp = selected;
            this.selected_value = value;
            this.reserved_components = components;
        }
        public int Compare(AttitudeGuardian x, AttitudeGuardian y) {
            int result = 0;

            if(this.selected_comp != null) {
                result = this.selected_comp.Compair(x, y, selected_value);
                if(result != 0) {
                    return result;
                }
            }

            foreach(SortComponent comp in this.reserved_components){
                result = comp.Compair(x, y);
                if(result != 0) {
                    break;
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Same two-stage comparison, using the item overloads of Compair.
    /// </summary>
    class CompairItem : IComparer<AttitudeItem> {
        SortComponent selected_comp;
        int selected_value;
        public SortComponent[] reserved_components;
        public CompairItem(SortComponent[] components) {
            this.selected_comp = null;
            this.reserved_components = components;
        }
        public CompairItem(SortComponent selected, int value, SortComponent[] components) {
            this.selected_comp = selected;
            this.selected_value = value;
            this.reserved_components = components;
        }
        public int Compare(AttitudeItem x, AttitudeItem y) {
            int result = 0;

            if(this.selected_comp != null) {
                result = this.selected_comp.Compair(x, y, selected_value);
                if(result != 0) {
                    return result;
                }
            }

            foreach(SortComponent comp in this.reserved_components){
                result = comp.Compair(x, y);
                if(result != 0) {
                    break;
                }
            }
            return result;
        }
    }

    #endregion

    #region setting
    // player pref
    const int default_value = 1;
    /// <summary>
    /// PlayerPrefs key built from condtion_where and condtion_what, for example "where:what" when
    /// those fields hold "where" and "what".
    /// </summary>
    static readonly string sort_guardian_component_key = "{0}:{1}";

    /// <summary>
    /// Change counter bumped by Reset and by SetSelectedType when the selection or direction
    /// changes; Load and DefaultSet leave it alone.
    /// </summary>
    int revision = 0;
    public int Revision {
        get { return this.revision; }
    }
    /// <summary>
    /// Save and Load touch PlayerPrefs only when both condtion_where and condtion_what are
    /// non-empty.
    /// </summary>
    public string condtion_where;
    public string condtion_what;
    string SaveConditionConditionKey {
        get { return string.Format(sort_guardian_component_key, condtion_where, condtion_what); }
    }
    
    /// <summary>
    /// Stays null until Load, DefaultSet or Reset sets it; reading CurSortType before then throws
    /// NullReferenceException.
    /// </summary>
    SortComponent selected_components = null;
    int selected_value = default_value;
    public SortType CurSortType {
        get {
            return this.selected_components.sort_type;
        }
    }
    public SortComponent[] reserved_key_component;

    /// <summary>
    /// Picks the first reserved component marked showed, with its default direction. If none is
    /// showed the selection is left as it was, and the result is saved either way.
    /// </summary>
    void DefaultSet() {
        foreach(var comp in this.reserved_key_component) {
            if(comp.showed) {
                this.selected_components = comp;
                this.selected_value = comp.value;
                break;
            }
        }
        this.Save();
    }

    /// <summary>
    /// Stores "type:value"; for example, level sorted in reverse is saved as "3:-1".
    /// </summary>
    public void Save() {
        if(!string.IsNullOrEmpty(condtion_where) && !string.IsNullOrEmpty(condtion_what)) {
            UnityEngine.PlayerPrefs.SetString(this.SaveConditionConditionKey
                , string.Format("{0}:{1}", ((int)this.selected_components.sort_type).ToString(), this.selected_value.ToString()));
        }
    }
    /// <summary>
    /// Restores a saved "type:value" pair. For example, "0:-1" selects common_grade in reverse.
    /// Data that is missing, does not split into exactly two parts, or names a type absent from the
    /// reserved list falls back to DefaultSet, and so does a found type that is not showed. A
    /// non-numeric part makes int.Parse throw.
    /// </summary>
    public void Load() {
        if(!string.IsNullOrEmpty(condtion_where) && !string.IsNullOrEmpty(condtion_what)) {
            string pref_data = UnityEngine.PlayerPrefs.GetString(this.SaveConditionConditionKey, null);
            if(!string.IsNullOrEmpty(pref_data)) {
                var datas = pref_data.Split(':');
                if(datas.Length == 2) {
                    SortType sort_type = (SortType) int.Parse(datas[0]);
                    this.selected_value = int.Parse(datas[1]);
                    foreach(var comp in this.reserved_key_component) {
                        if(comp.sort_type == sort_type) {
                            this.selected_components = comp;
                            if(!selected_components.showed) {
                                DefaultSet();
                            }

                            return;
                        }
                    }
                }
            }
        }
        DefaultSet();
    }


    /// <summary>
    /// Takes the first reserved component whether or not it is showed, and does not save; an empty
    /// reserved array makes the index throw.
    /// </summary>
    public void Reset() {
        this.selected_components = this.reserved_key_component[0];
        this.selected_value = this.reserved_key_component[0].value;
        ++revision;
    }

    /// <summary>
    /// Picking the current type again flips the direction, so 1 becomes -1. Picking another type
    /// takes that component's default direction. A type not in the reserved list changes nothing
    /// and does not bump revision, but the setting is still saved.
    /// </summary>
    public void SetSelectedType(SortType type) {
        if(this.selected_components.sort_type == type) {
            this.selected_value *= -1;

            ++revision;
        }
        else {
            foreach(var comp in this.reserved_key_component) {
                if(comp.sort_type == type) {
                    this.selected_components = comp;
                    this.selected_value = comp.value;

                    ++revision;
                    break;
                }
            }
        }
        Save();
    }

    /// <summary>
    /// Fills buttons in order with the showed components and hides any buttons left over. For
    /// example, with reserved [grade showed, series hidden, level showed] and three buttons,
    /// buttons 0 and 1 get grade and level and button 2 is hidden. Showed components beyond the
    /// number of buttons get no button.
    /// </summary>
    public void LoadUIs(SortButton[] uis) {
        if(this.selected_components == null) {
            Load();
        }

        int resreve_index, to_set_index;
        resreve_index = to_set_index = 0;
        while(to_set_index < uis.Length && resreve_index < this.reserved_key_component.Length) {
            if(this.reserved_key_component[resreve_index].showed) {
                uis[to_set_index].SetActive(true);
                uis[to_set_index].sort_type = this.reserved_key_component[resreve_index].sort_type;
                uis[to_set_index].Selected = this.selected_components.sort_type == this.reserved_key_component[resreve_index].sort_type;
                uis[to_set_index].label.SetText(MultiLangTable.GetString(this.reserved_key_component[resreve_index].text));
                if(uis[to_set_index].Selected) {
                    uis[to_set_index].SetSelectedValue(this.selected_value);
                }
                ++to_set_index;
            }
            ++resreve_index;
        }
		while(to_set_index < uis.Length) {
			uis[to_set_index].SetActive(false);
			++to_set_index;
		}
    }
    #endregion

    #region sort
    /// <summary>
    /// Sorts the list in place with the chosen component and direction first; List.Sort is not
    /// stable, so entries that compare equal on every component can change places.
    /// </summary>
    public void Sort(ref List<SPI_FriendGuardian> lst_fguardian) {
        lst_fguardian.Sort(new CompairFriendGuardian(selected_components, this.selected_value, this.reserved_key_component));
    }
    public void Sort(ref List<AttitudeGuardian> lst_guardian) {
        lst_guardian.Sort(new CompairGuardian(selected_components, this.selected_value, this.reserved_key_component));
    }
    public void Sort(ref List<AttitudeItem> lst_item) {
        lst_item.Sort(new CompairItem(selected_components, selected_value, this.reserved_key_component));
    }
    /// <summary>
    /// Ignores the chosen component and uses only the reserved order with default directions.
    /// </summary>
    public void SortOrg(ref List<AttitudeGuardian> lst_guardian) {
        lst_guardian.Sort(new CompairGuardian(this.reserved_key_component));
    }
    public void SortOrg(ref List<AttitudeItem> lst_item) {
        lst_item.Sort(new CompairItem(this.reserved_key_component));
    }
    /// <summary>
    /// Static form that sorts by a caller-supplied component array, with no saved settings
    /// involved.
    /// </summary>
    public static void SortCustom(ref List<AttitudeGuardian> lst_guardian, SortComponent[] reserved) {
        lst_guardian.Sort(new CompairGuardian(reserved));
    }
    public static void SortCustom(ref List<AttitudeItem> lst_item, SortComponent[] reserved) {
        lst_item.Sort(new CompairItem(reserved));
    }
    #endregion
}

/// <summary>
/// Shows an NPC icon at once and its speech bubble after a delay, then hides the bubble; each Setup
/// restarts the sequence.
/// </summary>
public class UI_DeckNpcSpeech : MonoBehaviour
{
    /// <summary>
    /// ready_show waits show_delay before the bubble appears, show waits hide_delay before it
    /// hides, and over does nothing.
    /// </summary>
    public enum Step {
        ready_show,
        show,
        over,
    }
    private const float show_delay = 2f;
    private const float hide_delay = 3f;

    public string message_keword;

    public Transform npc_pivot;
    public TelteLor.UI.MeshSprite npc_icon;
    public Transform speach_root;

    public TelteLor.UI.TextLabel txt_speach;

    Animation ani;
    float next_update = 0;

    Step step = Step.over;

    /// <summary>
    /// Rewinds the animation to its first frame when there is an Animation component, fills the
    /// icon and text from RivalNpcSpeech for the opponent's npc_ref_id, and keeps the bubble hidden
    /// until show_delay has passed.
    /// </summary>
    public void Setup(GarriNex.SandBox.MercenaryOpponent data) {
        // Step.over 상태는 메시지 하고있어도 시작하게 
        this.ani = this.npc_pivot.gameObject.GetComponent<Animation>();
        if(this.ani != null) {
            this.npc_pivot.gameObject.SampleAnimation(this.ani.clip, 0);
        }

        npc_icon.SetTexture(RivalNpcSpeech.instance.GetSponsorIcon(data.npc_ref_id), TelteLor.Scene.AssetType.restext);
        txt_speach.SetText(RivalNpcSpeech.instance.GetNpcSpeechForBattle(GarriNex.DataEnum.GSoEnum.enScenario.syBATTLESPEECH_TEAMMATCH, data.npc_ref_id));

        gameObject.SetActive(true);
        step = Step.ready_show;
        next_update = Time.time + show_delay;
        speach_root.gameObject.SetActive(false);
    }

	/// <summary>
	/// Steps forward only once Time.time reaches next_update. For example, after Setup at t = 10
	/// the bubble appears on the first frame at or after 12, and it hides 3 seconds after that
	/// frame.
	/// </summary>
	void Update () {
        float cur_time = Time.time;
        if(step != Step.over) {
            if(next_update <= cur_time) {
                switch(step) {
                    case Step.show:
                        speach_root.gameObject.SetActive(false);
                        step = Step.over;
                        next_update = 0;
                        break;
                    case Step.ready_show:
                        speach_root.gameObject.SetActive(true);
                        if(this.ani != null) {
                            this.ani.Play();
                        }
                        next_update = cur_time + hide_delay;
                        step = Step.show;
                        break;
                }
            }
        }
	}
}

}
