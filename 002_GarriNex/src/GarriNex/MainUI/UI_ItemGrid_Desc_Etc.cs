/*
 * Fills a description panel for items that are not equipment: the name, a type label, a
 * description built from socket effects or the item's parameter text, and a season line for one
 * item type. Setup(UI_ItemSlot) passes the slot's item to Setup(AGameItem), which does nothing
 * when the item is null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using A;
using AGameItem = A.GameItem;

using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
    public class UI_ItemGrid_Desc_Etc : UI_ItemGrid_Desc_Base
    {
        public TextLabel item_name;
        public TextLabel item_type;
        public TextLabel item_desc;

        public TextLabel item_season;

        /// <summary>
        /// The slot itself must not be null, since its game_item is read without a check; a null
        /// game_item is handled by the overload.
        /// </summary>
        public override void Setup(UI_ItemSlot item)
        {
            base.Setup(item);
            AGameItem game_item = item.game_item;

            Setup(game_item);
        }

        public void Setup(AGameItem game_item)
        {
            if (null == game_item)
                return;

            item_name.SetText(game_item.GetName());

            short item_type = game_item.GetItemType();

            // Item types 22, 31, 30 and 16 hide the type label; all other types show the type
            // name.
            if (item_type == 22
                || item_type == 31
                || item_type == 30
                || item_type == 16)
            {
                this.item_type.gameObject.SetActive(false);
            }
            else
            {
                this.item_type.gameObject.SetActive(true);
                this.item_type.SetText(game_item.GetTypeName());
            }

            string effect_param;
            List<TextLabel.TextBlock> text_blocks = new List<TextLabel.TextBlock>();
            // Item type 25 lists up to three socket effects, each followed by a newline block, in
            // the same way equipment socket stones are described.
            if (item_type == 25)
            {
                for (int i = 1; i <= 3; ++i)
                {
                    var effect = game_item.GetSocketEffect(i);

                    if (null == effect)
                        continue;

                    TextLabel.TextBlock[] blocks = effect.MakeTextBlocksEquipSocketed((short)game_item.GetEnhanceCount(), false);

                    foreach (var j in blocks)
                        text_blocks.Add(j);

                    TextLabel.TextBlock new_line_block = new TextLabel.TextBlock();
                    new_line_block.text = "\n";
                    text_blocks.Add(new_line_block);
                }
            }
            else
            {
                effect_param = game_item.GetParam();
                // For enhance or socket consume items the parameter text is used as a format
                // string, with the effect value filling its {0} placeholder.
                if (game_item.IsEnhanceConsumeItem() == true || game_item.IsSocketConsumeItem() == true )
                {
                    effect_param = String.Format(effect_param, game_item.GetEffectValue());
                }
                text_blocks.AddRange(TextLabel.MakeTextBlocks(effect_param,false));
            }

            TextLabel.TextBlock[] arrayTextBlock = text_blocks.ToArray();

            // Popup tooltips recolour every block to one dark text colour, overriding any colour
            // that came from the effect text.
            if (popup_tooltip == true)
            {
                Color tooltip_text_color = new Color(0.3372549f, 0.24705882f, 0.23137255f);
                foreach (var block in arrayTextBlock)
                {
                    block.color = tooltip_text_color;
                }
            }

            item_desc.SetTextBlocks(arrayTextBlock);

            if (null != item_season)
            {
                // Only item type 12 shows a season line, using its season type as the text id.
                if (game_item.GetItemType() == 12)
                {
                    item_season.gameObject.SetActive(true);
                    item_season.SetText(RefGameText.GetName(game_item.GetSeasonType()));
                }
                else
                {
                    if (null != item_season)
                    {
                        item_season.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
