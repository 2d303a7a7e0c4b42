using System;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The item under the names the forge, enchant and equipment screens read it by (Item,
	/// AgqItem): the same uid, ref id, enchant, exp and sockets.
	/// </summary>
	public sealed partial class GameItem
	{
		// 재료로 고른 아이템
		public bool isSelected;
		// 상점 물건일 때의 상품
		private GoblinShopProduct shop_product;

		public long serial { get { return this.item_uid; } }
		public long itemUid { get { return this.item_uid; } }
		public long uid { get { return this.item_uid; } }
		public int itemKindCode { get { return this.item_ref_id; } }

		public string name { get { return this.GetName(); } }
		public int category { get { return this.GetItemData().category; } }
		public short item_type { get { return (short)this.GetItemData().item_type; } }
		// 1: 장비
		public int itemType { get { return this.GetItemData().category; } }
		public int item_group { get { return this.GetItemData().item_type; } }
		public int grade { get { return this.GetItemData().grade; } }
		public int tier { get { return this.GetItemData().tier; } }

		public int level { get { return this.enchant; } }
		public int enchant_level { get { return this.enchant; } }
		public int enchant_count { get { return this.enchant; } }
		public int maxLevel { get { return this.GetItemData().max_enchant; } }
		public int max_enchant_level { get { return this.GetItemData().max_enchant; } }
		public int upgrade_limit { get { return this.GetItemData().max_enchant; } }

		// 소켓석이 박힌 칸 수
		public int socketCount
		{
			get
			{
				int n = 0;
				foreach (GameItem s in this.sockets)
				{
					if (s != null)
						++n;
				}
				return n;
			}
		}

		// 소켓 1 ~ 3 에 박힌 소켓석의 켜진 효과, 없으면 0
		int SocketOption(int index)
		{
			GameItem stone = this.sockets[index - 1];
			if (stone == null)
				return 0;
			RefSocketEffect.RefSocketEffect_Record effect = stone.GetSocketEffect(stone.option);
			return effect == null ? 0 : effect.ref_id;
		}

		public int socketOption1 { get { return this.SocketOption(1); } }
		public int socketOption2 { get { return this.SocketOption(2); } }
		public int socketOption3 { get { return this.SocketOption(3); } }

		// 재고 종류 (STOCK_TYPE)
		public int GetStockType()
		{
			return this.GetItemData().item_type;
		}

		// 재고 종류의 쓰임 (STOCK_TYPE_GROUPT): 장비와 룬은 강화, 소환석은 소환
		public static int GetStockTypeGroup(int stock_type)
		{
			if (stock_type == (int)STOCK_TYPE.STOCK_WEAPON || stock_type == (int)STOCK_TYPE.STOCK_ARMOR || stock_type == (int)STOCK_TYPE.STOCK_RUNE)
				return (int)STOCK_TYPE_GROUPT.STOCK_ENCHANT;
			if (stock_type == (int)STOCK_TYPE.STOCK_SUMMON_STONE)
				return (int)STOCK_TYPE_GROUPT.STOCK_SUMMON_STONE;
			return (int)STOCK_TYPE_GROUPT.STOCK_ETC;
		}

		// 강화 횟수와 한도
		public int GetEnchantCount()
		{
			return this.enchant;
		}

		public int GetEnchantLimit()
		{
			return this.GetItemData().max_enchant;
		}

		/// <summary>
		/// The item's table values under the enchant screen's names: its enchant money, class and
		/// part.
		/// </summary>
		public class TorInfo
		{
			public int money;
			public int bTriry;
			public int nEquip;
		}

		public TorInfo torInfo
		{
			get
			{
				RefItem.RefItem_Record data = this.GetItemData();
				TorInfo info = new TorInfo();
				info.money = data.enchant_money;
				info.bTriry = data.class_type;
				info.nEquip = data.item_type;
				return info;
			}
		}

		public int GetEnhanceMax()
		{
			return this.GetItemData().max_enchant;
		}

		// 강화 경험치 표의 줄: 0 은 지금 레벨, 1 은 다음 레벨
		public int GetEnhanceRefId(int next)
		{
			return this.enchant + next;
		}

		public int GetLimitLevel(int next)
		{
			return this.GetEnhanceRefId(next);
		}

		public long GetEnhanceExp()
		{
			return this.exp;
		}

		public int GetSellingPrice()
		{
			return this.GetItemData().sell_price;
		}

		// 소켓 1 ~ 3 의 소켓석, 없으면 null
		public GameItem GetSocket(int index)
		{
			return this.sockets[index - 1];
		}

		public GameItem GetSocketItem(int index)
		{
			return this.GetSocket(index);
		}

		public GameItem GetSocketedStone(short index)
		{
			return this.GetSocket(index);
		}

		public bool HasSocket()
		{
			return this.socketCount > 0;
		}

		public bool IsEquipment()
		{
			return this.GetItemData().category == 1;
		}

		public bool IsStackable()
		{
			return this.GetItemData().stackable != 0;
		}

		public bool IsStack()
		{
			return this.IsStackable();
		}

		// 이 레벨에서 쓸 수 있는가
		public bool IsUsableAt(int level)
		{
			return this.GetItemData().use_level <= level;
		}

		public bool IsEndurable(int level)
		{
			return this.IsUsableAt(level);
		}

		public bool CanUseAtLevel(int level)
		{
			return this.IsUsableAt(level);
		}

		public bool CanEquipAtLevel(int level)
		{
			return this.IsUsableAt(level);
		}

		// 0 은 모든 직업
		public bool IsClassifiedEquip(int job)
		{
			int class_type = this.GetItemData().class_type;
			return class_type == 0 || class_type == job;
		}

		public void Init(int item_ref_id, int count)
		{
			this.SetRefIdAndCount(item_ref_id, count);
		}

		public void InitItemWithJsonData(JsonDic item)
		{
			this.Parse(item);
		}

		// 상점 상품으로 (가격도)
		public void SetShopProduct(GoblinShopProduct product)
		{
			this.shop_product = product;
			this.price = product.price;
		}

		public GoblinShopProduct GetShopProduct()
		{
			return this.shop_product;
		}

		public void SetUserConfirmedEquip(bool confirmed)
		{
			this.SetConfirmed(confirmed);
		}

		// 품질은 등급 (1 ~ 4)
		public int GetQualityType()
		{
			return this.GetItemData().grade;
		}

		public string GetQualityName()
		{
			return TelteLor.UI.MultiLangTable.GetString("ITEM_GRADE_" + this.GetQualityType());
		}

		public string GetQualityLabel()
		{
			return this.GetQualityName();
		}

		public string GetGradeLabel()
		{
			return this.GetQualityName();
		}

		public static string GetClassAbbreviation(int class_type)
		{
			return TelteLor.UI.MultiLangTable.GetString("ITEM_CLASS_" + class_type);
		}

		public static string GetJobLabel(int class_type)
		{
			return GetClassAbbreviation(class_type);
		}

		public static string GetPartName(int item_type)
		{
			return TelteLor.UI.MultiLangTable.GetString("ITEM_PART_" + item_type);
		}

		public static string GetPartLabel(int item_type)
		{
			return GetPartName(item_type);
		}

		/// <summary>
		/// The base stat line: its name, its value and what the enchant adds; the item table has
		/// one stat, so lines 2 and 3 stay empty.
		/// </summary>
		public void GetParamText(string[] names, string[] values, string[] added)
		{
			RefItem.RefItem_Record data = this.GetItemData();
			for (int i = 0; i < names.Length; ++i)
			{
				names[i] = string.Empty;
				values[i] = string.Empty;
				added[i] = string.Empty;
			}
			names[0] = data.type_name;
			values[0] = data.effect_value.ToString();
			if (this.enchant > 0)
				added[0] = string.Format("(+{0})", this.enchant);
		}

		public void GetMainParam(string[] names, string[] values, string[] added = null)
		{
			this.GetParamText(names, values, added ?? new string[names.Length]);
		}

		// 기본 능력치 한 줄 ("검 +10")
		public string mainParam
		{
			get
			{
				string[] names = new string[3], values = new string[3];
				this.GetMainParam(names, values);
				return names[0] + " +" + values[0];
			}
		}

		public int quality { get { return this.GetQualityType(); } }
		public int openedSocketCount { get { return this.socketCount; } }

		public bool IsWeapon()
		{
			return this.GetItemData().item_type == (int)STOCK_TYPE.STOCK_WEAPON;
		}

		// 착용 레벨
		public short GetItemUseableLevelRef(out string text)
		{
			short level = (short)this.GetItemData().use_level;
			text = TelteLor.UI.MultiLangTable.GetString("ITEM_REQUIRE_LEVEL", level);
			return level;
		}

		// 랜덤 옵션이 없는 아이템은 null
		public TelteLor.UI.TextLabel.TextBlock[] GetRandomOptionBlockText()
		{
			return null;
		}

		// 정령 조각이 만드는 가디언
		public int GetGuardianId()
		{
			return this.GetItemData().effect_value;
		}
	}
}
