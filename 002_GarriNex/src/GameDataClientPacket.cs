using System.Collections;
using TelteLor.MiniJSON;

	/// <summary>
	/// The requests as GameData's screens name them, sent through the one game server client A.GameServerClient.
	/// </summary>
	public static class GameDataClientPacket {
		// 상점 상품 구매 (패키지 세트의 보너스)
		public static IEnumerator PacketShopPurchaseReq( int category, int product_ref_id, JsonDic recv_info ) {
			return A.GameServerClient.GetInstance().PurchaseShopProduct( category, product_ref_id, recv_info );
		}
	}
