namespace AD
{
	/// <summary>
	/// The game's constant kinds, as the server sends their values.
	/// </summary>
	public static class GameConst
	{
		// 고블린 상점 상품 종류
		public enum ENUM_GOBLIN_SHOP_PRODUCT_TYPE
		{
			NONE = 0,
			ITEM = 1,
		}

		// 아이템 종류 (GameItem.GetCategory)
		public enum ENUM_ITEM_TYPE_ID
		{
			CHEST = 0,
			EQUIP = 1,
			POTION = 2,
			ETC = 3,
		}

		// 프리미엄 클럽 등급
		public enum ENUM_MEMBERSHIP_TYPE
		{
			NONCLUB = 0,
		}

		// VIP 혜택 종류
		public enum ENUM_VIP_BENEFIT_TYPE
		{
			OPEN_GOBLIN_SHOP_SLOT = 1,
		}

		// 아이템이 떨어지는 곳 (이벤트 상점의 얻는 곳 안내)
		public enum ENUM_DROP_TYPE
		{
			FIELD = 1,
			BOSS = 2,
			CONTINUOUS_BOSS = 3,
			TRAINING = 4,
			GOLD_RUN = 5,
			SCHEDULED = 6,
		}
	}
}
