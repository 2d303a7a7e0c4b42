using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The item under the names the inventory, shop and forge screens read it by: its table row,
	/// the kind of a potion (its item_type) and what using it does, the shop product it came
	/// from, the stones in its sockets.
	/// </summary>
	public sealed partial class GameItem
	{
		// 물약의 종류 (물약의 item_type)
		public const int POTION_HP = 1;
		public const int POTION_ENERGY = 3;
		public const int POTION_RP = 4;
		public const int POTION_MONEY = 5;
		public const int POTION_RENAME = 6;
		public const int POTION_EXP = 7;
		public const int POTION_STAGE_TRY = 8;
		public const int POTION_FRIENDSHIP = 9;
		public const int POTION_BATTLE_CHARGE = 10;
		public const int POTION_BATTLE_PACK = 11;
		public const int POTION_REVIVE = 12;
		public const int POTION_KEY = 13;

		// 아이템의 부분 (GetPartItem 의 인자): 소켓은 첫 소켓
		public enum PartOffset : short
		{
			SOCKET = 1,
		}

		// 상점 상품일 때 (상품 그룹, 슬롯)
		public int product_group_id;
		public short product_slot_index;

		// 같은 아이템 (서버의 아이템 기록)
		public void SetFromRecord(JsonDic item)
		{
			this.Parse(item);
		}

		// 테이블 줄
		public RefItem.RefItem_Record GetTableRecord()
		{
			return this.GetItemData();
		}

		// 켜진 효과와 소켓석 (null: 빈 소켓)
		public void SetSockets(short option, GameItem[] sockets)
		{
			this.option = option;
			this.sockets = sockets ?? new GameItem[3];
		}

		// 상점의 상품 (그룹, 슬롯)
		public void SetProductOrigin(int product_group_id, short product_slot_index)
		{
			this.product_group_id = product_group_id;
			this.product_slot_index = product_slot_index;
		}

		// 상품이면 그 상품, 아니면 null
		public ShopProductOrigin GetProductOrigin()
		{
			return this.product_group_id == 0 ? null : new ShopProductOrigin(this.product_group_id, this.product_slot_index);
		}

		// 그 부분의 아이템 (소켓석), 없으면 null
		public GameItem GetPartItem(short part)
		{
			return this.GetSocketedStone(part);
		}

		public string GetItemName()
		{
			return this.GetName();
		}

		// 설명 ("에너지를 10 회복합니다.")
		public string GetDescription()
		{
			RefItem.RefItem_Record data = this.GetItemData();
			return string.Format(data.param ?? string.Empty, data.effect_value);
		}

		// 여러 개를 쌓는 아이템
		public bool CanStack()
		{
			return this.IsStackable();
		}

		// 물약의 종류
		public int GetPotionType()
		{
			return this.GetItemData().item_type;
		}

		// 효과의 양
		public int GetEffectAmount()
		{
			return this.GetItemData().effect_value;
		}

		bool IsPotion(int kind)
		{
			return this.GetCategory() == (int)AD.GameConst.ENUM_ITEM_TYPE_ID.POTION && this.GetPotionType() == kind;
		}

		public bool IsHpPotion() { return this.IsPotion(POTION_HP); }
		public bool IsEnergyPotion() { return this.IsPotion(POTION_ENERGY); }
		public bool IsRpPotion() { return this.IsPotion(POTION_RP); }
		public bool IsMoneyPotion() { return this.IsPotion(POTION_MONEY); }
		public bool IsRenamePotion() { return this.IsPotion(POTION_RENAME); }
		public bool IsExpPotion() { return this.IsPotion(POTION_EXP); }
		public bool IsStageTryPotion() { return this.IsPotion(POTION_STAGE_TRY); }
		public bool IsFriendshipPotion() { return this.IsPotion(POTION_FRIENDSHIP); }
		public bool IsBattleChargePotion() { return this.IsPotion(POTION_BATTLE_CHARGE); }
		// 전투에서 쓰는 것 (인벤토리에선 팔기만)
		public bool IsBattlePackPotion() { return this.IsPotion(POTION_BATTLE_PACK); }
		public bool IsRevivePotion() { return this.IsPotion(POTION_REVIVE); }

		// 열쇠가 여는 상자의 등급
		public int key_grade
		{
			get { return this.GetEffectAmount(); }
		}

		public int enchant_hyper
		{
			get { return this.enchant; }
		}

		/// <summary>
		/// The table values the forge reads: the level to wear it, the equipment type a stone
		/// fits, the stones it holds.
		/// </summary>
		public class Info
		{
			public short require_level;
			public short socket_option;
			public int star;
		}

		public Info info
		{
			get
			{
				RefItem.RefItem_Record data = this.GetItemData();
				Info info = new Info();
				info.require_level = (short)data.use_level;
				info.socket_option = (short)data.socket_option;
				info.star = this.socketCount;
				return info;
			}
		}

		// 소켓석의 효과 1 ~ 3, 없으면 null
		public RefSocketEffect.RefSocketEffect_Record GetEquipOption(int index)
		{
			return this.GetSocketEffect(index);
		}
	}
}
