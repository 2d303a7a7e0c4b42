using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A character's items (the _pc record's "items") and what it wears (its "equip_slots": slot to
	/// item uid). revision moves on every change, so a screen rebuilds only when it moved.
	/// </summary>
	public sealed class CharacterItems
	{
		public int revision;

		private List<GameItem> items = new List<GameItem>();
		private Dictionary<short, long> equip_slots = new Dictionary<short, long>();

		public void Parse(List<object> items, List<object> equip_slots)
		{
			this.items.Clear();
			if (items != null)
			{
				foreach (JsonDic item in items)
				{
					this.items.Add(new GameItem(item));
				}
			}
			if (equip_slots != null)
			{
				this.equip_slots.Clear();
				foreach (JsonDic slot in equip_slots)
				{
					this.equip_slots[(short)slot.GetInt("slot")] = slot.GetLong("item_uid");
				}
			}
			this.revision++;
		}

		// 모든 아이템
		public GameItem[] GetAllItems()
		{
			return this.items.ToArray();
		}

		public GameItem FindItem(long item_uid)
		{
			return this.items.Find(item => item.GetItemUid() == item_uid);
		}

		public GameItem FindItemByIntUid(int item_uid)
		{
			return this.FindItem((long)item_uid);
		}

		// 그 재고 종류 (GetStockType) 의 아이템 모두
		public GameItem[] GetItemsOfStockType(short stock_type)
		{
			return this.items.FindAll(item => item.GetStockType() == stock_type).ToArray();
		}

		// 가디언 튜토리얼의 옛 이름 (getGItems)
		public GameItem[] getGItems(short stock_type)
		{
			return this.GetItemsOfStockType(stock_type);
		}

		// 입고 있지 않은 아이템 (정렬해도 되는 새 목록): 대장간은 입은 것을 따로 앞에 둔다
		public List<GameItem> GetModuleItems()
		{
			return this.items.FindAll(item => GetEquipItemFromUniqID(item.GetItemUid()) == null);
		}

		// 입고 있는 그 아이템, 아니면 null
		public GameItem GetEquipItemFromUniqID(long item_uid)
		{
			foreach (GameItem item in this.GetEquippedBySlot().Values)
			{
				if (item.GetItemUid() == item_uid)
					return item;
			}
			return null;
		}

		public GameItem GetItemInfo(long item_uid)
		{
			return this.FindItem(item_uid);
		}

		public GameItem GetItem(long item_uid)
		{
			return this.FindItem(item_uid);
		}

		// 그 아이템의 개수 (없으면 0)
		public int GetItemCount(long item_uid)
		{
			GameItem item = this.FindItem(item_uid);
			return item == null ? 0 : item.GetCount();
		}

		/// <summary>
		/// The worn items by slot.
		/// </summary>
		public Dictionary<short, GameItem> GetEquippedBySlot()
		{
			Dictionary<short, GameItem> equips = new Dictionary<short, GameItem>();
			foreach (KeyValuePair<short, long> slot in this.equip_slots)
			{
				GameItem item = this.FindItem(slot.Value);
				if (item != null)
				{
					equips[slot.Key] = item;
				}
			}
			return equips;
		}

		/// <summary>
		/// The worn items by the part they are worn on (GameItem.equip_type()), as a member view reads
		/// them.
		/// </summary>
		public Dictionary<short, GameItem> equips()
		{
			Dictionary<short, GameItem> by_part = new Dictionary<short, GameItem>();
			foreach (GameItem item in this.GetEquippedBySlot().Values)
			{
				by_part[item.equip_type()] = item;
			}
			return by_part;
		}

		// 장착 (슬롯별)
		public Dictionary<short, GameItem> GetMountingPoints()
		{
			return this.GetEquippedBySlot();
		}

		public Dictionary<short, GameItem> GetEquipDic()
		{
			return this.GetEquippedBySlot();
		}

		public GameItem[] GetItems()
		{
			return this.GetAllItems();
		}

		public GameItem[] method_2()
		{
			return this.GetAllItems();
		}

		// 그 종류들의 아이템
		public GameItem[] method_7(List<short> item_types)
		{
			return this.items.FindAll(item => item_types.Contains(item.GetItemType())).ToArray();
		}

		// 슬롯의 장착 아이템 (없으면 null)
		public GameItem GetEquippedInSlot(int slot)
		{
			long item_uid;
			if (!this.equip_slots.TryGetValue((short)slot, out item_uid))
			{
				return null;
			}
			return this.FindItem(item_uid);
		}

		// 그 아이템 (ref id) 을 모두 몇 개 가졌나
		public int CountByRefId(long item_ref_id)
		{
			int n = 0;
			foreach (GameItem item in this.items)
			{
				if (item.item_ref_id == item_ref_id)
					n += item.GetCount();
			}
			return n;
		}

		// 그 종류의 물약들
		public GameItem[] GetPotions(int potion_type)
		{
			return this.items.FindAll(item => item.GetCategory() == (int)AD.GameConst.ENUM_ITEM_TYPE_ID.POTION && item.GetPotionType() == potion_type).ToArray();
		}
	}
}
