/*
 * Adds the item's price to the base potion description as a whole number with group separators;
 * slots without a game item show only the base details.
 */
using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
	public class UI_Shop_Desc_Potion : UI_ItemGrid_Desc_Potion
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
