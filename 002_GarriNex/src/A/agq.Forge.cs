using System;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The item under the names the forge, enchant and equipment screens read it by (Item,
	/// AgqItem): the same uid, ref id, enchant, exp and sockets.
	/// </summary>
	public sealed partial class agq
	{
		// 재료로 고른 아이템
		public bool isSelected;

		public long serial { get { return this.item_uid; } }
		public long itemUid { get { return this.item_uid; } }
		public long uid { get { return this.item_uid; } }
		public int itemKindCode { get { return this.item_ref_id; } }

		public string name { get { return this.GetName(); } }
		public int category { get { return this.GetItemData().category; } }
		public int item_type { get { return this.GetItemData().item_type; } }
		public int itemType { get { return this.GetItemData().item_type; } }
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
				foreach (agq s in this.sockets)
				{
					if (s != null)
						++n;
				}
				return n;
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
		public agq GetSocket(int index)
		{
			return this.sockets[index - 1];
		}

		public agq GetSocketItem(int index)
		{
			return this.GetSocket(index);
		}

		public agq GetSocketedStone(short index)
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

		public bool stf(int level)
		{
			return this.IsUsableAt(level);
		}

		public bool stj(int level)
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
			this.jwa(item_ref_id, count);
		}

		public void InitItemWithJsonData(JsonDic item)
		{
			this.Parse(item);
		}

		public void SetUserConfirmedEquip(bool confirmed)
		{
			this.jum(confirmed);
		}
	}
}
