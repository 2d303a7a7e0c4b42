using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A slot of the forge's item box: an item slot that the box finds by the item's uid to mark
	/// it reserved while the item is a material.
	/// </summary>
	public class UI_ForgeItemSlot : UI_ItemSlot
	{
	}
}
