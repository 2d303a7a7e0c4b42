namespace A
{
	/// <summary>
	/// The character under the names the item screens read it by.
	/// </summary>
	public sealed partial class PlayerCharacter
	{
		private GoblinShops goblin_shop = new GoblinShops();

		// 가디언 튜토리얼이 읽는 옛 이름: 가방, 계정의 골드
		public CharacterItems pInventory
		{
			get { return this.GetBag(); }
		}

		public int gold
		{
			get { return GameServerClient.GetInstance().GetSession().gold; }
		}

		// 고블린 상점
		public GoblinShops GetGoblinShops()
		{
			return this.goblin_shop;
		}

		public GoblinShops GetShopData()
		{
			return this.GetGoblinShops();
		}

		// 아이템 (가방)
		public CharacterItems GetItemData()
		{
			return this.GetEquippedItems();
		}

		// 직업 (아이템의 class_type 과 같은 값)
		public int GetJobId()
		{
			return this.class_type;
		}

		// 그 아이템을 이 직업이 쓸 수 있는가
		public bool CanUseItem(GameItem item)
		{
			return item.IsClassifiedEquip(this.GetJobId());
		}

		public bool IsCanUse(GameItem item)
		{
			return this.CanUseItem(item);
		}

		// 에너지와 최대치, RP 와 최대치
		public int GetEnergy()
		{
			return this.energy;
		}

		public int GetMaxEnergy()
		{
			return this.max_energy;
		}

		public int GetRp()
		{
			return this.rp;
		}

		public int GetMaxRp()
		{
			return this.max_rp;
		}

		// 최고 레벨
		public bool IsMaxLevel()
		{
			return this.level >= GameConstants.GetInstance().GetInt("pc_max_level");
		}

		// 장비의 소켓은 요금 없이 연다
		public bool IsAbleToOpenSocketWithNoFee(GameItem item)
		{
			return item.IsEquipment();
		}
	}
}
