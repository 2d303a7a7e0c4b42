using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The character's goblin shops, one of each kind (normal, rare, PvP, event); a kind the
	/// server gave nothing of stays empty and closed. revision moves on every change.
	/// </summary>
	public sealed class GoblinShops
	{
		public int revision;

		private GoblinShop[] shops = new GoblinShop[] { new GoblinShop(1), new GoblinShop(2), new GoblinShop(3), new GoblinShop(4) };

		// "_goblin_shop": 일반 상점
		public void Parse(JsonDic shop)
		{
			this.shops[0].Parse(shop);
			this.revision++;
		}

		// 종류별 (1 일반 2 희귀 3 PvP 4 이벤트)
		public GoblinShop GetShop(byte shop_type)
		{
			return this.shops[shop_type - 1];
		}

		// 일반 상점
		public GoblinShop GetNormalShop()
		{
			return this.GetShop(1);
		}

		// 희귀 상점
		public GoblinShop GetRareShop()
		{
			return this.GetShop(2);
		}

		// 전투 뒤에 새로 열리는 상점 (희귀 상점)
		public GoblinShop GetNewShop()
		{
			return this.GetRareShop();
		}

		// 이벤트 상점
		public GoblinShop GetEventShop()
		{
			return this.GetShop(4);
		}

		// PvP 상점
		public GoblinShop GetPvpShop()
		{
			return this.GetShop(3);
		}
	}
}
