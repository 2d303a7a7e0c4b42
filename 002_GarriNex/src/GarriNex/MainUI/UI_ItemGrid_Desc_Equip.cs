/*
 * Fills an equipment description panel from a game item: the name coloured by quality, type,
 * season text, up to three base parameters with their added values, required level, enhance level
 * with an experience gauge, random options, and socket slots listing the effects of socketed
 * stones. Setup(AGameItem) stores the item in selected_game_item and sets the board height from
 * the option line count. ProcessInput runs on every Update and uses that item and the pressed slot
 * in down_icon to show a small tooltip, or, when detail_base is assigned, to toggle a stone detail
 * view on release. ShowSocketStoneInfo makes the board taller and adjusts the inventory or forge
 * buttons for the stone, and closing the view calls Setup again to rebuild the equipment view.
 * Setup also enables or greys the decompose, equip and socket-manage buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using A;
using AGameItem = A.GameItem;
using PC_Data = A.PlayerCharacter;
using TelteLor;
using TelteLor.UI;

using GarriNex.SandBox;

namespace GarriNex.MainUI
{
    /// <summary>
    /// Panel for a single equipment item; whether detail_base is assigned decides how socket stones
    /// are shown: a tap-to-toggle detail view when it is set, a hold-to-show socket_tooltip popup
    /// when it is not.
    /// </summary>
    public class UI_ItemGrid_Desc_Equip : UI_ItemGrid_Desc_Base
    {
        //상세설명용
        public TextLabel craft_value;

        //기본 아이템 정보
        public TextLabel item_name;
        public TextLabel item_type; 
        public TextLabel item_quality;
        public TextLabel item_season;

        public TextLabel param_type;
        public TextLabel param_value;
        public TextLabel param_type2;
        public TextLabel param_value2;
        public TextLabel param_type3;

        public TextLabel param_value3;
        public TextLabel param_value_added;
        public TextLabel param_value2_added;
        public TextLabel param_value3_added;

        public TextLabel item_level;

        public TextLabel exp_value;

        public TextLabel require_level;
        public TextLabel option;
        public TextLabel option_enchant;
        public TextLabel class_name;
        public TextLabel item_part;

        public Texture tex_gem_slot;
        /// <summary>
        /// Receives the combined effects of all stones socketed in the item, written by
        /// UpdateSocketDesc with one shared list.
        /// </summary>
        public TextLabel txt_socket_ops;

        /// <summary>
        /// Popup shown while a socket slot is held on panels without detail_base; every Setup hides
        /// it, and so does the release of the touch.
        /// </summary>
        public Transform socket_tooltip;
        public TextLabel tooltip_name;
        public TextLabel tooltip_season;
        public TextLabel tooltip_grade;
        public TextLabel tooltip_info;

        /// <summary>
        /// Walked in order: the first slot shows socket 1, the next socket 2, and so on; FindIcon
        /// maps a touched collider back to one of these slots.
        /// </summary>
        public UI_ItemSlot[] socket_slots;

        /// <summary>
        /// Slot pressed on the last touch down; ProcessInput clears it on release, and the tooltip
        /// and detail methods read its game_item, so they are only called while it is set.
        /// </summary>
        public UI_ItemSlot down_icon;

        /// <summary>
        /// Its presence switches socket handling from the hold tooltip to the detail view, makes
        /// stone slots touchable, and lowers the fallback option height used when there are no
        /// random options.
        /// </summary>
        public FrameBoard detail_base;
        public TextLabel detail_name;
        public TextLabel detail_season;
        public TextLabel detail_grade;
        public TextLabel detail_level;
        public SpriteGauge stone_exp_gauge;
        public TextLabel detail_info;
        public Transform root_frame_anchor;

        public ButtonControl btn_socket_manage;
        public FrameBoard board_btn_socket_manage;

        public GameObject smith_btns;
        //강화 게이지
        public SpriteGauge exp_gauge;

        // 선택된 장비 아이템
        private AGameItem selected_game_item = null;

        /// <summary>
        /// Board height grows linearly from size_min to size_max as the option line count goes from
        /// 0 to opt_count; size_show_socket is added on top while a stone's detail view is open.
        /// </summary>
        public float size_min = 3.0f;
        public float size_max = 6.51f;
        public float opt_count = 10.0f;
        public float size_show_socket = 3.0f;

        /// <summary>
        /// Reads the character only through MainControl, unlike the class label check in Setup,
        /// which falls back to FieldControl when MainControl has no instance.
        /// </summary>
        private PC_Data GetPCData()
        {
            return MainControl.instance.GetCharModel().char_data;
        }

        /// <summary>
        /// Only a slot that holds an item is handled; an empty slot leaves the panel and the base
        /// state unchanged.
        /// </summary>
        public override void Setup(UI_ItemSlot item)
        {
            if (null != item && null != item.game_item)
            {
                base.Setup(item);
                AGameItem game_item = item.game_item;

                if (null == game_item)
                    return;

                Setup(game_item);
            }
        }

        /// <summary>
        /// Each label is rewritten on every call, and labels that are optional are skipped when
        /// unassigned, so one panel can be reused across items and after a stone's detail view is
        /// closed.
        /// </summary>
        public void Setup(AGameItem game_item)
        {
            if (null == game_item)
                return;

            selected_game_item = game_item;

            item_name.SetText(game_item.GetName());

            Color color;
            // Popup tooltips use one fixed dark colour for the name; otherwise quality types 2, 3
            // and 4 each get their own colour, and any other value gets white.
            if (popup_tooltip == true)
            {
                // Easy Rested 항목에 맞춤
                color = new Color(0.3372549f, 0.24705882f, 0.23137255f);
            }
            else
            {
                switch (game_item.GetQualityType())
                {
                    case 2:
                        color = new Color(0.03f, 0.47f, 1.0f);
                        break;
                    case 3:
                        color = new Color(0.96f, 0.86f, 0.03f);
                        break;
                    case 4:
                        color = new Color(0.99f, 0.27f, 0.02f);
                        break;
                    default:
                        color = Color.white;
                        break;
                }
            }

            item_name.SetColor(color);
            item_type.SetText(game_item.GetTypeName());
            item_quality.SetText(game_item.GetQualityName());

            if (null != item_season)
            {
                // Cleared first so that an item of type 8 or 9 whose quality is outside 1 to 4
                // shows no stale season text.
                item_season.SetText(string.Empty);

                if (game_item.GetItemType() == 8
                    || game_item.GetItemType() == 9)
                {
                    switch (game_item.GetQualityType())
                    {
                        case 1:
                        case 2:
                            item_season.SetText(RefGameText.GetName(100100));
                            break;
                        case 3:
                            item_season.SetText(RefGameText.GetName(100200));
                            break;
                        case 4:
                            item_season.SetText(RefGameText.GetName(100300));
                            break;
                    }
                }
                else
                {
                    // For all other item types the season type value itself is used as the text
                    // id.
                    item_season.SetText(RefGameText.GetName(game_item.GetSeasonType()));
                }
            }

            if (null != class_name)
            {
                // 아이템 직업 정보
                class_name.SetText(AGameItem.GetClassAbbreviation(game_item.GetItemData().ItemClass));

                // Character data comes from MainControl when it exists, else from the field's main
                // PC; the job id then decides whether the class label is tinted grey or red.
                PC_Data char_data = null;
                if (MainControl.instance != null)
                    char_data = MainControl.instance.GetCharModel().char_data;
                else if (GarriNex.Field.FieldControl.instance != null)
                    char_data = GarriNex.Field.FieldControl.instance.GetMainPC().char_data;

                if (game_item.IsClassifiedEquip((int)char_data.GetJobId()))
                {
                    class_name.SetColor(new Color(0.7411f, 0.698f, 0.698f, 1.0f));//0xBDB2B2FF
                }
                else
                {
                    class_name.SetColor(Color.red);
                }
            }
            if (null != item_part)
                item_part.SetText(AGameItem.GetPartName(game_item.GetItemData().ItemPart));

            // GetParamText fills index i of each array for parameter i: its name, its value and
            // its added value.
            string[] desc_params = new string[3];
            string[] desc_params2 = new string[3];
            string[] param_values_added = new string[3];

            // 기본 옵션 가져오기.
            game_item.GetParamText(desc_params, desc_params2, param_values_added);

            // The first parameter is always written; the second and third are written only when
            // their name is non-empty, and are blanked otherwise.
            param_type.SetText(desc_params[0]);
            param_value.SetText(string.Format(" +{0}", desc_params2[0]));

            if (null != param_value_added)
            {
                if (param_values_added[0].Length > 0)
                {
                    param_value_added.SetText(string.Format(" +{0}", param_values_added[0]));
                }
                else
                {
                    param_value_added.SetText(string.Empty);
                }
            }
            // The added-value labels for parameters 2 and 3 are cleared before the checks below,
            // because those checks set them only when a value exists; without this a previous
            // item's value would remain.
            if (null != param_value2_added)
                param_value2_added.SetText(string.Empty);

            if (desc_params[1].Length > 0)
            {
                param_type2.SetText(desc_params[1]);
                param_value2.SetText(string.Format(" +{0}", desc_params2[1]));
                if ((null != param_value2_added) && param_values_added[1].Length > 0)
                    param_value2_added.SetText(string.Format(" +{0}", param_values_added[1]));
            }
            else
            {
                param_type2.SetText(string.Empty);
                param_value2.SetText(string.Empty);
            }

            if (null != param_value3_added)
                param_value3_added.SetText(string.Empty);

            if (desc_params[2].Length > 0)
            {
                param_type3.SetText(desc_params[2]);
                param_value3.SetText(string.Format(" +{0}", desc_params2[2]));

                if ((null != param_value3_added) && param_values_added[2].Length > 0)
                    param_value3_added.SetText(string.Format(" +{0}", param_values_added[2]));
            }
            else
            {
                param_type3.SetText(string.Empty);
                param_value3.SetText(string.Empty);
            }


            // The required-level text comes back through the out parameter and is written as is.
            short require_level_ref = game_item.GetItemUseableLevelRef(out string require_level_text);
            require_level.SetText(require_level_text);

            // Shows enhance count over max, for example 3/10.
            if (null != craft_value)
                craft_value.SetText(game_item.GetEnhanceCount() + "/" + game_item.GetEnhanceMax());

            // The level text is shown even at max; only the gauge and the NEXT text depend on the
            // enhance count being below the max.
            item_level.SetText(TelteLor.UI.MultiLangTable.GetString("GUARDIAN_DESC_LEVEL"
                , game_item.GetEnhanceCount(), game_item.GetEnhanceMax()));
            if (game_item.GetEnhanceCount() < game_item.GetEnhanceMax())
            {
                // level에 따라서 활성화 게이지 변경.
                long exp = 0;
                // Experience is measured from the table entry at GetEnhanceRefId(0), which is read
                // only once the item has at least one enhance; at zero enhances the base is 0.
                if (game_item.GetEnhanceCount() > 0)
                    exp = RefEnchantLevelExp.GetInstance()._table_data[game_item.GetEnhanceRefId(0)].exp;

                long max_exp = RefEnchantLevelExp.GetInstance()._table_data[game_item.GetEnhanceRefId(1)].exp;
                
                // exp로 세팅.
                exp_value.SetText(String.Format("NEXT : {0}", max_exp - game_item.GetEnhanceExp()));
                // NEXT above uses the full threshold, while the gauge works within the band
                // between the two entries. Example: base 100, next 250 and item exp 175 give NEXT
                // : 75, a band of 150, progress of 75 and a rate of 0.5.
                max_exp = max_exp - exp;
                exp = game_item.GetEnhanceExp() - exp;

                float rate;
                // A zero band or zero progress gives an empty gauge, which also avoids dividing by
                // zero.
                if (exp == 0 || max_exp == 0)
                    rate = 0.0f;
                else
                    rate = (float)exp / (float)max_exp;

                // Clamped so that experience outside the band still draws a valid gauge fraction
                // between 0 and 1.
                if (rate < 0.0f)
                    rate = 0.0f;
                else if (rate > 1.0f)
                    rate = 1.0f;

                exp_gauge.SetGaugeNow(rate);
            }
            else
            {
                // At max enhance the gauge is full and the NEXT text is replaced by MAX.
                exp_gauge.SetGaugeNow(1.0f);
                exp_value.SetText("MAX");
            }

            // This local shadows the opt_count field; the field is still read below as
            // this.opt_count, where it is the divisor.
            float opt_count;

            opt_count = 0;
            if (null != option)
            {
                TextLabel.TextBlock[] opt_block = game_item.GetRandomOptionBlockText();
                if (opt_block != null)
                {
                    // With option blocks, the height follows their line count plus half a line.
                    opt_count = TextLabel.CalcTextBlockLineCounts(opt_block);
                    option.SetTextBlocks(opt_block);
                    option.gameObject.SetActive(true);
                    opt_count += 0.5f;
                }
                else
                {
                    // Without random options a fixed count is used, smaller when the panel has a
                    // detail view.
                    if (detail_base != null)
                        opt_count = 3;
                    else
                        opt_count = 4.5f;

                    option.gameObject.SetActive(false);
                }
            }

            // Example with the defaults 3.0, 6.51 and 10: four option lines give 4.5, so the
            // height is 3.0 + 3.51 * 4.5 / 10 = 4.5795; the fallback count of 3 gives 4.053.
            // Counts above this.opt_count push the height past size_max.
            float size = size_min + (size_max - size_min) * opt_count / this.opt_count;
            if (board != null)
            {
                Vector2 orisize = board.size;
                board.SetSize(new Vector2(orisize.x, size));
            }

            if (socket_tooltip != null)
                socket_tooltip.gameObject.SetActive(false);

            // Every slot is shown and reset first: its current texture is kept, the slot is
            // emptied, and then it gets the gem slot texture if the item has sockets, or its kept
            // texture back if not. All colliders start disabled.
            foreach (var i in socket_slots)
            {
                i.gameObject.SetActive(true);
                Texture org = i.board.texture;

                i.MakeEmpty();

                if (game_item.HasSocket() == true)
                {
                    i.board.SetTexture(tex_gem_slot);
                }
                else
                {
                    // 소켓 없음
                    i.board.SetTexture(org);
                }

                i.col.enabled = false;
            }

            if (game_item.HasSocket() == true)
            {
                // Socket indexes start at 1 and follow the slot order.
                short idx = 1;
                List<TextLabel.TextBlock> socket_desc = new List<TextLabel.TextBlock>();
                // The socket label is reset to a single space before stones are added, so an item
                // whose sockets are all empty shows no effects.
                UpdateSocketDesc(null, txt_socket_ops);
                foreach(var i in socket_slots)
                {
                    AGameItem item = game_item.GetSocketedStone(idx);

                    if (item != null)
                    {
                        i.gameObject.SetActive(true);
                        i.Setup(item);
                        // Only slots that hold a stone become touchable, and only on panels that
                        // have a detail view.
                        i.col.enabled = (null != detail_base);

                        // Each stone appends its effects to socket_desc and the label is rewritten
                        // with the full list, so after the loop it lists every socketed stone in
                        // slot order.
                        UpdateSocketDesc(item, txt_socket_ops, socket_desc);
                    }

                    ++idx;
                }
            }

            if (null != detail_base)
            {
                // Any open stone detail view is closed whenever the panel is set up.
                detail_base.gameObject.SetActive(false);
            }

            // 장비 공통 버튼 처리.
            if (root_op_btns != null)
                root_op_btns.gameObject.SetActive(true);
            // The decompose button is enabled only when that content is opened, and is greyed with
            // a grayscale shader otherwise; the equip button's trigger is driven by
            // AffordanceChecker for this item.
            foreach (var btn in op_btns)
            {
                if (btn.btn_type == UI_ItemGrid_Desc_Button.ButtonType.Decompose)
                {
                    if(ContentOpenChecker.GetInstance().IsOpened(ContentOpenChecker.ContentType.Decompose))
                    {
                        btn.btn_enable = true;
                        btn.button_image.SetShader(UnityEngine.Shader.Find("DSCommon/UI/Basic"));
                        btn.button_text.SetColor(Color.white);
                    }
                    else
                    {
                        btn.btn_enable = false;
                        btn.button_image.SetShader(UnityEngine.Shader.Find("DSCommon/UI/Grayscale"));
                        btn.button_text.SetColor(Color.gray);
                    }
                }
                else if (btn.btn_type == UI_ItemGrid_Desc_Button.ButtonType.Equip)
                {
                    //장착가능여부 = 레벨확인 + 현재 캐릭터 직업이랑 아이템의 직업이랑 맞는지
                    btn.SetTrigger(AffordanceChecker.instance.equipable_item.IsUpperGradeEquip(game_item));
                }
            }

            if (btn_socket_manage != null)
            {
                // Socket management is enabled only when the character can open a socket on this
                // item with no fee and the forge box is either hidden or on forge type 10; every
                // other case greys the button.
                if (GetPCData().IsAbleToOpenSocketWithNoFee(game_item))
                {
                    if (UI_ForgeItemBox.IsVisible() == false || UI_ForgeItemBox.instance.cur_forge_type == 10)
                    {
                        btn_socket_manage.btn_enable = true;
                        board_btn_socket_manage.SetShader(Shader.Find("DSCommon/UI/Basic"));
                    }
                    else
                    {
                        btn_socket_manage.btn_enable = false;
                        board_btn_socket_manage.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                    }
                }
                else
                {
                    btn_socket_manage.btn_enable = false;
                    board_btn_socket_manage.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                }
            }
        }

        /// <summary>
        /// Makes the enchant option label visible with the given text; the slot argument is not
        /// read.
        /// </summary>
        public void ShowEnchantOption(UI_ItemSlot item, string option_enchant_txt)
        {
            option_enchant.gameObject.SetActive(true);
            option_enchant.SetText(option_enchant_txt);

            option_enchant.gameObject.SetActive(true);
            option_enchant.SetText(option_enchant_txt);

            option_enchant.gameObject.SetActive(true);
        }

        /// <summary>
        /// Does nothing when no smith buttons are assigned.
        /// </summary>
        public void ShowSmithMenu(bool b)
        {
            if (null != smith_btns)
                smith_btns.SetActive(b);
        }

        /// <summary>
        /// Touch handling for the socket slots runs on every frame, after the base update.
        /// </summary>
        public override void Update()
        {
            base.Update();

            ProcessInput();
        }

        /// <summary>
        /// Linear search over socket_slots; returns null when the collider belongs to none of them.
        /// </summary>
        private UI_ItemSlot FindIcon(Collider col)
        {
            foreach (var i in socket_slots)
            {
                if (i.col == col)
                {
                    return i;
                }
            }

            return null;
        }

        /// <summary>
        /// A touch down records the pressed slot and may open the tooltip; a touch up acts on that
        /// slot and then clears it. Down is checked before up within each call.
        /// </summary>
        private void ProcessInput()
        {
            // 소켓 아이템 툴팁
            var touch = InputModule.SingleTouchDown();
            if (touch != null)
            {
                Collider col = InputModule.HitCollider(touch.pos);
                if (col != null)
                {
                    down_icon = FindIcon(col);
                    
                    if (down_icon != null)
                    {
                        // On an item with sockets only a slot holding a stone counts; panels with
                        // a detail view open nothing on press and wait for the release.
                        if (selected_game_item.HasSocket() == true)
                        {
                            if (null != down_icon.game_item)
                            {
                                if (detail_base == null)
                                {
                                    if (socket_tooltip.gameObject.activeSelf == false)
                                    {
                                        socket_tooltip.gameObject.SetActive(true);
                                        SetSocketStoneTooltip(true);
                                    }
                                }
                            }
                            else
                                down_icon = null;
                        }
                        else
                        {
                            // On an item without sockets, pressing a slot shows the locked-slot
                            // tooltip instead.
                            if (socket_tooltip.gameObject.activeSelf == false)
                            {
                                socket_tooltip.gameObject.SetActive(true);
                                SetSocketStoneTooltip(false);
                            }
                        }
                    }
                }
            }

            touch = InputModule.SingleTouchUp();
            if (touch != null && null != down_icon)
            {
                // The detail view toggles on release, and only for a stone slot on a panel that
                // has detail_base.
                if (selected_game_item.HasSocket() == true && null != down_icon.game_item)
                {
                    if (null != detail_base)
                    {
                        ShowSocketStoneInfo();
                    }
                }
                // Any tooltip opened on press is closed on release.
                if (socket_tooltip.gameObject.activeSelf == true)
                {
                    socket_tooltip.gameObject.SetActive(false);
                }
                down_icon = null;
            }
        }

        /// <summary>
        /// A null item writes a single space rather than empty text. Each present effect from 1 to
        /// 3 is followed by a newline block, so the text ends in a newline. Given text_blocks, the
        /// effects follow those already in it, so one label lists several stones.
        /// </summary>
        private void UpdateSocketDesc(AGameItem game_item, TextLabel label, List<TextLabel.TextBlock> text_blocks = null)
        {
            // A null item returns before the label check, so the label can be reset without
            // passing a stone.
            if (null == game_item)
            {
                if (null != label)
                    label.SetText(" ");

                return;
            }

            if (null == label)
                return;

            // Without a shared list, the label shows only this stone's effects.
            if (null == text_blocks)
                text_blocks = new List<TextLabel.TextBlock>();

            for (int i = 1; i <= 3; ++i)
            {
                var effect = game_item.GetSocketEffect(i);
                if (null == effect)
                    continue;

                // The enhance count is narrowed to short for the effect text; false is passed
                // here, while SetSocketStoneTooltip passes true.
                TextLabel.TextBlock[] blocks = effect.MakeTextBlocksEquipSocketed((short)game_item.GetEnhanceCount(), false);

                foreach (var j in blocks)
                    text_blocks.Add(j);

                TextLabel.TextBlock new_line_block = new TextLabel.TextBlock();
                new_line_block.text = "\n";
                text_blocks.Add(new_line_block);
            }

            label.SetTextBlocks(text_blocks.ToArray());
        }

        /// <summary>
        /// Toggles the stone detail view for down_icon, so it needs down_icon with a game item and
        /// an assigned detail_base. Opening fills in the detail and adjusts outside buttons;
        /// closing rebuilds the equipment view through Setup.
        /// </summary>
        private void ShowSocketStoneInfo()
        {
            bool state;

            state = !detail_base.gameObject.activeSelf;
            detail_base.gameObject.SetActive(state);

            if (state == true)
            {
                detail_name.SetText(down_icon.game_item.GetName());
                detail_season.SetText(RefGameText.GetName(down_icon.game_item.GetSeasonType()));

                if (null != detail_grade)
                {
                    detail_grade.SetText(down_icon.game_item.GetTypeName());
                }

                detail_level.SetText(TelteLor.UI.MultiLangTable.GetString("GUARDIAN_DESC_LEVEL"
                    , down_icon.game_item.GetEnhanceCount(), down_icon.game_item.GetEnhanceMax()));
                if (down_icon.game_item.GetEnhanceCount() < down_icon.game_item.GetEnhanceMax())
                {
                    // level에 따라서 활성화 게이지 변경.
                    long exp = 0;
                    if (down_icon.game_item.GetEnhanceCount() > 0)
                        exp = RefEnchantLevelExp.GetInstance()._table_data[down_icon.game_item.GetEnhanceRefId(0)].exp;

                    // Same band calculation as the equipment gauge in Setup, but without the NEXT
                    // text.
                    long max_exp = RefEnchantLevelExp.GetInstance()._table_data[down_icon.game_item.GetEnhanceRefId(1)].exp;

                    // exp로 세팅.
                    max_exp = max_exp - exp;
                    exp = down_icon.game_item.GetEnhanceExp() - exp;

                    float rate;
                    if (exp == 0 || max_exp == 0)
                        rate = 0.0f;
                    else
                        rate = (float)exp / (float)max_exp;

                    if (rate < 0.0f)
                        rate = 0.0f;
                    else if (rate > 1.0f)
                        rate = 1.0f;

                    stone_exp_gauge.SetGaugeNow(rate);
                }
                else
                {
                    stone_exp_gauge.SetGaugeNow(1.0f);
                }

                // The stone's effects are written alone, without the equipment's socket list.
                UpdateSocketDesc(down_icon.game_item, detail_info);

                if (board != null)
                {
                    var orisize = board.size;
                    // The extra height is added on top of the size Setup computed; closing calls
                    // Setup, which sets the height afresh, so the extra height does not carry
                    // over.
                    board.SetSize(new Vector2(orisize.x, orisize.y + size_show_socket));
                }

                // The panel is attached again after the resize, and the smith and common buttons
                // are hidden while the stone is shown.
                cur_item.owner.AttachDesc(this);
                ShowSmithMenu(false);
                if (root_op_btns != null)
                    root_op_btns.gameObject.SetActive(false);

                //count와 max가 같으면 강화버튼 비활성
                if (down_icon.game_item.GetEnhanceCount() == down_icon.game_item.GetEnhanceMax())
                {
                    // The enchant button used is the inventory's when the inventory is active,
                    // otherwise the forge box's if it is visible; at max enhance it is disabled
                    // and greyed, and otherwise enabled.
                    if (UI_Inventory.instance.gameObject.activeSelf)
                    {
                        UI_Inventory.instance.btn_in_desc_enchant.btn_enable = false;
                        UI_Inventory.instance.frame_in_desc_enchant.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                    }
                    else
                    {
                        if (UI_ForgeItemBox.IsVisible() == true)
                        {
                            UI_ForgeItemBox.instance.btn_in_equip_enchant_socket.btn_enable = false;
                            UI_ForgeItemBox.instance.frame_in_equip_enchant_socket.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                        }
                    }
                }
                else
                {
                    if (UI_Inventory.instance.gameObject.activeSelf)
                    {
                        UI_Inventory.instance.btn_in_desc_enchant.btn_enable = true;
                        UI_Inventory.instance.frame_in_desc_enchant.SetShader(Shader.Find("DSCommon/UI/Basic"));
                    }
                    else
                    {
                        if (UI_ForgeItemBox.IsVisible() == true)
                        {
                            UI_ForgeItemBox.instance.btn_in_equip_enchant_socket.btn_enable = true;
                            UI_ForgeItemBox.instance.frame_in_equip_enchant_socket.SetShader(Shader.Find("DSCommon/UI/Basic"));
                        }
                    }
                }
                // A stone with season type 100100 gets the change-option button disabled and
                // greyed; any other season enables it, choosing between inventory and forge box in
                // the same order.
                if (down_icon.game_item.GetSeasonType() == 100100)
                {
                    if (UI_Inventory.instance.gameObject.activeSelf)
                    {
                        UI_Inventory.instance.frame_btn_in_change.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                        UI_Inventory.instance.btn_in_desc_change_op.btn_enable = false;
                    }
                    else
                    {
                        if (UI_ForgeItemBox.IsVisible() == true)
                        {
                            UI_ForgeItemBox.instance.frame_btn_in_change_op.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                            UI_ForgeItemBox.instance.btn_in_equip_change_op.btn_enable = false;
                        }
                    }
                }
                else
                {
                    if (UI_Inventory.instance.gameObject.activeSelf)
                    {
                        UI_Inventory.instance.frame_btn_in_change.SetShader(Shader.Find("DSCommon/UI/Basic"));
                        UI_Inventory.instance.btn_in_desc_change_op.btn_enable = true;
                    }
                    else
                    {
                        if (UI_ForgeItemBox.IsVisible() == true)
                        {
                            UI_ForgeItemBox.instance.frame_btn_in_change_op.SetShader(Shader.Find("DSCommon/UI/Basic"));
                            UI_ForgeItemBox.instance.btn_in_equip_change_op.btn_enable = true;
                        }
                    }
                }

                // The forge box's change-option and socket enchant buttons are hidden while
                // UI_Enchant has an equipment item set, and shown otherwise.
                if (UI_Enchant.instance != null && UI_Enchant.instance.IsSetEquipmentItem())
                {
                    UI_ForgeItemBox.instance.btn_in_equip_change_op.gameObject.SetActive(false);
                    UI_ForgeItemBox.instance.btn_in_equip_enchant_socket.gameObject.SetActive(false);
                }
                else
                {
                    UI_ForgeItemBox.instance.btn_in_equip_change_op.gameObject.SetActive(true);
                    UI_ForgeItemBox.instance.btn_in_equip_enchant_socket.gameObject.SetActive(true);
                }

                // Scroll-to-top is turned off while the detail view is open and turned back on
                // when it closes.
                cur_item.owner.owner.SetForceScrollToTop(false);
            }
            else
            {
                // Closing rebuilds the equipment view from the slot's item, which also hides
                // detail_base and restores the board height.
                Setup(cur_item.game_item);

                cur_item.owner.AttachDesc(this);


                // The smith menu comes back only when UI_Enchant has no equipment item set.
                if (UI_Enchant.instance != null && UI_Enchant.instance.IsSetEquipmentItem())
                {
                    ShowSmithMenu(false);
                }
                else
                {
                    ShowSmithMenu(true);
                }

                if (root_op_btns != null)
                    root_op_btns.gameObject.SetActive(true);

                cur_item.owner.owner.SetForceScrollToTop(true);
            }
        }

        /// <summary>
        /// Fills socket_tooltip for down_icon. With true it shows the stone's name, season,
        /// optional grade and effects, and down_icon must hold a game item; with false it shows
        /// only the locked-slot message and hides the name and season.
        /// </summary>
        private void SetSocketStoneTooltip(bool equip_stone)
        {
            if (equip_stone)
            {
                tooltip_name.gameObject.SetActive(true);
                tooltip_season.gameObject.SetActive(true);

                tooltip_name.SetText(down_icon.game_item.GetName());
                tooltip_season.SetText(RefGameText.GetName(down_icon.game_item.GetSeasonType()));

                if( null != tooltip_grade )
                {
                    tooltip_grade.SetText(down_icon.game_item.GetTypeName());
                }

                List<TextLabel.TextBlock> text_blocks = new List<TextLabel.TextBlock>();

                // Same effect listing as UpdateSocketDesc, but it passes true to
                // MakeTextBlocksEquipSocketed and always starts a new list.
                for (int i = 1; i <= 3; ++i)
                {
                    var effect = down_icon.game_item.GetSocketEffect(i);
                    if (null == effect)
                        continue;

                    TextLabel.TextBlock[] blocks = effect.MakeTextBlocksEquipSocketed(
                        (short)down_icon.game_item.GetEnhanceCount(), true);

                    foreach (var j in blocks)
                        text_blocks.Add(j);

                    TextLabel.TextBlock new_line_block = new TextLabel.TextBlock();
                    new_line_block.text = "\n"; 
                    text_blocks.Add(new_line_block);
                }
                tooltip_info.SetTextBlocks(text_blocks.ToArray());
            }
            else
            {
                tooltip_name.gameObject.SetActive(false);
                tooltip_season.gameObject.SetActive(false);
                tooltip_info.SetText(MultiLangTable.GetString("SOCKET_ITEM_LOCK_SLOT_TOOLTIP"));
            }
        }
    }
}
