/*
 * Adds the price to the base chest description as a whole number with group separators, e.g. 12500
 * shows as 12,500 in an English culture.
 */
using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
	public class UI_Shop_Desc_Chest : UI_ItemGrid_Desc_Chest
	{
		public TextLabel price;

		public override void Setup(UI_ItemSlot item)
		{
			base.Setup( item );
			
			if( item == null || item.game_item == null )
				return;

			price.SetText( item.game_item.price.ToString("N0") );
		}
	}
}
