using UnityEngine;
using AGameItem = A.GameItem;

using TelteLor.UI;

namespace GarriNex.MainUI
{
    /// <summary>
    /// Detail panel for a socket stone: its name, type and the effects it gives when socketed.
    /// </summary>
    public class UI_ItemGrid_Desc_Socket : UI_ItemGrid_Desc_Base
    {
        public TextLabel item_name;
        public TextLabel item_type;
        public TextLabel item_desc;

        public override void Setup(UI_ItemSlot item)
        {
            base.Setup(item);
            Setup(item.game_item);
        }

        public void Setup(AGameItem game_item)
        {
            if (null == game_item)
                return;

            item_name.SetText(game_item.GetName());
            item_type.SetText(game_item.GetTypeName());
            item_desc.SetText(game_item.GetParam());
        }
    }
}
