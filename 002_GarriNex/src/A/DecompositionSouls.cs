namespace A
{
	/// <summary>
	/// The souls a decomposition gives, by their stock kind (GameItem.GetStockType()).
	/// </summary>
	public class DecompositionSouls
	{
		public enum SOUL_ENUM
		{
			// 장비 강화 재료: 소켓에 박는 소켓석
			SOUL_50_Item_Up_Mat = STOCK_TYPE.STOCK_SOCKET_STONE,
		}
	}
}
