namespace A
{
	/// <summary>
	/// The character under the names the item screens read it by.
	/// </summary>
	public sealed partial class atj
	{
		private ata goblin_shop = new ata();

		// 고블린 상점
		public ata tgy()
		{
			return this.goblin_shop;
		}

		public ata GetShopData()
		{
			return this.tgy();
		}

		// 아이템 (가방)
		public atb GetItemData()
		{
			return this.tgp();
		}

		// 직업 (아이템의 class_type 과 같은 값)
		public int GetJobId()
		{
			return this.class_type;
		}
	}
}
