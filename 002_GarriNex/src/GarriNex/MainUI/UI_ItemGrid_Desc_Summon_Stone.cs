using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// Detail panel for a summon stone: its name and what it summons.
	/// </summary>
	public class UI_ItemGrid_Desc_Summon_Stone : UI_ItemGrid_Desc_Base
	{
		public TextLabel item_name;
		public TextLabel item_desc;

		public override void Setup(UI_ItemSlot item)
		{
			base.Setup(item);
			if (item == null || item.game_item == null)
				return;

			item_name.SetText(item.game_item.GetName());
			item_desc.SetText(string.Format(item.game_item.GetParam(), item.game_item.GetEffectValue()));
		}
	}
}
