/*
 * Delegates to the base equipment description setup; this override writes nothing to price.
 */
using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
	public class UI_Shop_Desc_Equip : UI_ItemGrid_Desc_Equip
	{
		public TextLabel price;
		
		public override void Setup(UI_ItemSlot item)
		{
			base.Setup( item );
			
			if( item == null || item.game_item == null )
				return;
		}
	}
}
