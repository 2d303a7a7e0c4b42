using System;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// One item of a character, as an item record of the server gives it (uid, ref id, count,
	/// enchant level and exp, the stones in its sockets, whether the user has seen it), with what
	/// the item table says of its ref id. Also named Item, AgqItem, AGameItem by the screens.
	/// </summary>
	public sealed partial class GameItem
	{
		public long item_uid;
		public int item_ref_id;
		public int count = 1;
		public short enchant;
		public int exp;
		public bool confirmed;
		// 상점 물건일 때의 가격
		public int price;
		public GameItem[] sockets = new GameItem[3];
		// 소켓석의 켜진 효과 (1 ~ 3)
		public int option = 1;

		public GameItem()
		{
		}

		public GameItem(JsonDic item)
		{
			this.Parse(item);
		}

		public void Parse(JsonDic item)
		{
			this.item_uid = item.GetLong("item_uid");
			this.item_ref_id = item.GetInt("item_ref_id");
			this.count = item.ContainsKey("count") ? item.GetInt("count") : 1;
			this.enchant = (short)item.GetInt("enchant");
			this.exp = item.GetInt("exp");
			this.confirmed = item.GetBool("confirmed");
			this.option = item.ContainsKey("option") ? item.GetInt("option") : 1;
			this.product_group_id = item.GetInt("product_group_id");
			this.sockets = new GameItem[3];
			if (item.ContainsKey("sockets"))
			{
				foreach (JsonDic socket in item.GetArray("sockets"))
				{
					this.sockets[socket.GetInt("slot") - 1] = new GameItem(socket);
				}
			}
		}

		// 테이블의 아이템으로 (개수만큼)
		public void SetRefIdAndCount(int item_ref_id, int count)
		{
			this.item_ref_id = item_ref_id;
			this.count = count;
		}

		// 같은 아이템 (개수만큼)
		public void SetFromItem(GameItem item, int count)
		{
			this.SetRefIdAndCount(item.item_ref_id, count);
		}

		public void Set(GameItem item, int count)
		{
			this.SetFromItem(item, count);
		}

		// 강화 레벨
		public int GetEnchantLevel()
		{
			return this.enchant;
		}

		// 등급
		public int GetItemGrade()
		{
			return this.GetItemData().grade;
		}

		// 스킬이 붙은 아이템
		public bool HasSkill()
		{
			return this.GetItemData().skill != 0;
		}

		public RefItem.RefItem_Record GetItemData()
		{
			return RefItem.GetItem(this.item_ref_id);
		}

		public long GetItemUid()
		{
			return this.item_uid;
		}

		// 종류 (0 상자 ... 8 정령 조각)
		public int GetCategory()
		{
			return this.GetItemData().category;
		}

		public int GetCount()
		{
			return this.count;
		}

		public int Int32_1 { get { return this.count; } }

		// 확인함
		public void SetConfirmed(bool confirmed)
		{
			this.confirmed = confirmed;
		}

		public string GetName()
		{
			return this.GetItemData().name;
		}

		public short GetItemType()
		{
			return (short)this.GetItemData().item_type;
		}

		public string GetTypeName()
		{
			return this.GetItemData().type_name;
		}

		public int GetEnhanceCount()
		{
			return this.enchant;
		}

		public string GetParam()
		{
			return this.GetItemData().param;
		}

		public int GetEffectValue()
		{
			return this.GetItemData().effect_value;
		}

		public int GetSeasonType()
		{
			return this.GetItemData().season;
		}

		// 강화 재료 (item type 12), 소켓 재료 (item type 21)
		public bool IsEnhanceConsumeItem()
		{
			return this.GetItemData().item_type == 12;
		}

		public bool IsSocketConsumeItem()
		{
			return this.GetItemData().item_type == 21;
		}

		/// <summary>
		/// The stone's effect 1 to 3; null where it has none.
		/// </summary>
		public RefSocketEffect.RefSocketEffect_Record GetSocketEffect(int index)
		{
			RefItem.RefItem_Record data = this.GetItemData();
			int ref_id = index == 1 ? data.socket_effect_1 : index == 2 ? data.socket_effect_2 : index == 3 ? data.socket_effect_3 : 0;
			RefSocketEffect.RefSocketEffect_Record record = null;
			RefSocketEffect.GetInstance()._table_data.TryGetValue(ref_id, out record);
			return record;
		}
	
		/// <summary>
		/// An item's values as they were, kept to show what a change made.
		/// </summary>
		public class Option
		{
			public long itemUid;
			public long itemKindCode;
			public string mainParam;
			public int socketOption1;
			public int socketOption2;
			public int socketOption3;
			public int quality;
			public int level;
			public long exp;
			public int maxLevel;
			public int socketCount;
		}
	}
}
