using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// What the character wears, as the enchant screen reads it: the worn items by slot of its
	/// inventory (A.CharacterItems), found by uid.
	/// </summary>
	public sealed class AtcGuardianData
	{
		private CharacterItems inventory;

		public AtcGuardianData(CharacterItems inventory)
		{
			this.inventory = inventory;
		}

		public Dictionary<short, GameItem> items
		{
			get { return this.inventory.GetEquippedBySlot(); }
		}

		// 입고 있는 그 아이템, 아니면 null
		public GameItem GetEquipByUid(long item_uid)
		{
			return this.inventory.GetEquipItemFromUniqID(item_uid);
		}
	}
}
