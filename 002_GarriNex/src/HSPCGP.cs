using EVDANO.Renrelia;
using EVDANO.Renrelia.NativePluginUtil;
using System;
using System.Collections.Generic;

/// <summary>
/// Static facade over RenreliaNativeBridge. Each method passes a fixed selector number that picks the
/// native operation, so these numbers must stay paired with the bridge's.
/// </summary>
public class HSPCGP
{
	public enum RENRELIAPromotionState
	{
		/// <summary>
		/// プロモーション情報を取得していない場合、またはエンドア上のイベントが存在しない場合のハンドル
		/// </summary>
		RENRELIA_CGP_NONE = 0,
		/// <summary>
		/// プロモーションが存在する場合のハンドル
		/// </summary>
		RENRELIA_CGP_PROMOTION_EXISTS = 1,
		/// <summary>
		/// 報酬付与が未完了の場合のハンドル
		/// </summary>
		RENRELIA_CGP_REWARD_REQUIRED = 2,
		/// <summary>
		/// 報酬付与が完了した場合のハンドル
		/// </summary>
		RENRELIA_CGP_PROMOTION_REWARD_EXISTS = 3,
	}

	public enum RENRELIAShapeType
	{
		/// <summary>
		/// 通常
		/// </summary>
		NORMAL = 0,
		/// <summary>
		/// ゲーム終了時
		/// </summary>
		ENDING = 1,
		/// <summary>
		/// フリーチャージ
		/// </summary>
		FREECHARGE = 2,
	}

	public interface RENRELIASendCustomDataCB
	{
		void OnSendCustomData(RENRELIAResult result);
	}

	/// <summary>
	/// プロモーション取得完了時に受け取るコールバックのインターフェース
	/// </summary>
	public interface RENRELIACheckPromotionCB
	{
		void OnCheckPromotion(RENRELIAPromotionState promotionState, RENRELIAResult result);
	}
	

	/// <summary>
	/// プロモーションのリストを取得する際に受け取るコールバックのインターフェース
	/// </summary>
	public interface RENRELIACheckPromotionMapCB
	{
		void OnCheckPromotion(Dictionary<int,int> promotionStateMap, RENRELIAResult renreliaResult);
	}

	/// <summary>
	/// プロモーションの情報を取得する
	/// </summary>
	public class RENRELIAPromotionInfo
	{
		/// <summary>
		/// 利用可能なプロモーションのIDを取得する
		/// </summary>
		/// <returns>プロモーションID</returns>
		public int GetPromotionId()
		{
			// RENRELIAPromotionInfo has no fields, so every getter queries the bridge again on each
			// call.
			return RenreliaNativeBridge.PromoInfoGet<int>(0);
		}

		/// <summary>
		/// 利用可能なプロモーションの種別を取得する
		/// </summary>
		/// <returns>プロモーションの種別</returns>
		public int GetTypeCode()
		{
			return RenreliaNativeBridge.PromoInfoGet<int>(1);
		}

		/// <summary>
		/// プロモーションのイベントURLを取得する
		/// 
		/// isInstallがtrueの場合、報酬付与状態になっているかを調べます
		/// 報酬付与が終了している場合、報酬付与状態の情報を取得します
		/// 
		/// isInstallがfalseの場合、プロモーションがあるかを調べます
		/// プロモーションが存在する場合、プロモーションの情報を取得します
		/// </summary>
		/// <param name="isInstall">イベントURLのアプリケーション遷移を判定するフラグ</param>
		/// <returns>プロモーションのイベントURL</returns>
		public string GetEventUrl(bool isInstall = false)
		{
			// isInstall picks an install-side slot (2 to 8) or a promotion-side slot (9 to 15).
			// Each pair sits 7 apart: the event URL is 2 or 9, and the landscape banner is 8 or
			// 15.
			if (isInstall)
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(2);
			}
			else
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(9);
			}
		}

		/// <summary>
		/// プロモーションの報酬コード、理由コードまたは、文言コードを取得する
		/// 
		/// isInstallがtrueの場合、報酬付与状態になっているかを調べます
		/// 報酬付与が終了している場合、報酬付与状態の情報を取得します
		/// 
		/// isInstallがfalseの場合、プロモーションがあるかを調べます
		/// プロモーションが存在する場合、プロモーションの情報を取得します
		/// </summary>
		/// <param name="isInstall">報酬コードを取得するかを判定するフラグ</param>
		/// <returns>プロモーションの報酬コード、理由コード、または文言コード</returns>
		public string GetRewardCode(bool isInstall = false)
		{
			if (isInstall)
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(3);
			}
			else
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(10);
			}
		}

		/// <summary>
		/// プロモーションの報酬数、理由値、文言インデックスを取得する
		/// 
		/// isInstallがtrueの場合、報酬付与状態になっているかを調べます
		/// 報酬付与が終了している場合、報酬付与状態の情報を取得します
		/// 
		/// isInstallがfalseの場合、プロモーションがあるかを調べます
		/// プロモーションが存在する場合、プロモーションの情報を取得します
		/// </summary>
		/// <param name="isInstall">報酬数を取得するかを判定するフラグ</param>
		/// <returns>プロモーションの報酬数、または理由値、文言インデックス</returns>
		public int GetRewardValue(bool isInstall = false)
		{
			if (isInstall)
			{
				// Unlike the other getters, this one also hands isInstall to the bridge as a
				// second argument.
				return RenreliaNativeBridge.PromoInfoGet<int>(4, isInstall);
			}
			else
			{
				return RenreliaNativeBridge.PromoInfoGet<int>(11, isInstall);
			}
		}

		/// <summary>
		/// プロモーションのバブルテキストを取得する
		/// 
		/// isInstallがtrueの場合、報酬付与状態になっているかを調べます
		/// 報酬付与が終了している場合、報酬付与状態の情報を取得します
		/// 
		/// isInstallがfalseの場合、プロモーションがあるかを調べます
		/// プロモーションが存在する場合、プロモーションの情報を取得します
		/// </summary>
		/// <param name="isInstall">バブルテキストを取得するかを判定するフラグ</param>
		/// <returns>プロモーションのバブルテキスト</returns>
		public string GetBubbleText(bool isInstall = false)
		{
			if (isInstall)
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(5);
			}
			else
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(12);
			}
		}

		/// <summary>
		/// プロモーションのボタンURLを取得する
		/// 
		/// isInstallがtrueの場合、報酬付与状態になっているかを調べます
		/// 報酬付与が終了している場合、報酬付与状態の情報を取得します
		/// 
		/// isInstallがfalseの場合、プロモーションがあるかを調べます
		/// プロモーションが存在する場合、プロモーションの情報を取得します
		/// </summary>
		/// <param name="isInstall">ボタンURLを取得するかを判定するフラグ</param>
		/// <returns>プロモーションのボタンURL</returns>
		public string GetButtonUrl(bool isInstall = false)
		{
			if (isInstall)
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(6);
			}
			else
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(13);
			}
		}

		/// <summary>
		/// プロモーションの縦向き画像パスを取得する
		/// 
		/// isInstallがtrueの場合、報酬付与状態になっているかを調べます
		/// 報酬付与が終了している場合、報酬付与状態の情報を取得します
		/// 
		/// isInstallがfalseの場合、プロモーションがあるかを調べます
		/// プロモーションが存在する場合、プロモーションの情報を取得します
		/// </summary>
		/// <param name="isInstall">縦向き画像パスを取得するかを判定するフラグ</param>
		/// <returns>プロモーションの縦向き画像パス</returns>
		public string GetPromotionBannerPortUrl(bool isInstall = false)
		{
			if (isInstall)
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(7);
			}
			else
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(14);
			}
		}

		/// <summary>
		/// プロモーションの横向き画像パスを取得する
		/// 
		/// isInstallがtrueの場合、報酬付与状態になっているかを調べます
		/// 報酬付与が終了している場合、報酬付与状態の情報を取得します
		/// 
		/// isInstallがfalseの場合、プロモーションがあるかを調べます
		/// プロモーションが存在する場合、プロモーションの情報を取得します
		/// </summary>
		/// <param name="isInstall">プロモーションの横向き画像パスを取得するかを判定するフラグ</param>
		/// <returns>プロモーションの横向き画像パス</returns>
		public string GetPromotionBannerLandUrl(bool isInstall = false)
		{
			if (isInstall)
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(8);
			}
			else
			{
				return RenreliaNativeBridge.PromoInfoGet<string>(15);
			}
		}
	}

	/// <summary>
	/// プロモーションのアイテムを読み込むクラス
	/// Dispose関数が呼ばれるまで、プロモーションのアイテムが保持される
	/// </summary>
	public class RENRELIAPromotionItem : IDisposable
	{
		/// <summary>
		/// Native-side handle for this item. It stays held until Dispose releases it, so the
		/// getters should not be called after that.
		/// </summary>
		private int _index;

		/// <summary>
		/// プロモーションアイテムのインスタンスの生成
		/// </summary>
		/// <param name="index">インスタンスの個別ID</param>
		public RENRELIAPromotionItem(int index)
		{
			_index = index;
		}

		/// <summary>
		/// プロモーションアイテムのインスタンスの破棄
		/// </summary>
		public void Dispose()
		{
			RenreliaNativeBridge.ReleaseObject(_index);
		}

		/// <summary>
		/// プロモーションアイテムのIDを取得する
		/// </summary>
		/// <returns>プロモーションのアイテムID</returns>
		public int GetRENRELIAPromotionItemId()
		{
			return _index;
		}
		
		/// <summary>
		/// 利用可能なプロモーションのIDを取得する
		/// </summary>
		/// <returns>プロモーションID</returns>
		public int GetPromotionId()
		{
			// Item field numbers do not match RENRELIAPromotionInfo's. Promotion type takes slot 1
			// here, so the type code is 2 here but 1 there.
			return RenreliaNativeBridge.PromoItemGet<int>(0, _index);
		}

		/// <summary>
		/// 利用可能なプロモーションのタイプを取得する
		/// </summary>
		/// <returns>プロモーションのタイプ</returns>
		public int GetPromotionType()
		{
			return RenreliaNativeBridge.PromoItemGet<int>(1, _index);
		}

		/// <summary>
		/// 利用可能なプロモーションの種別を取得する
		/// </summary>
		/// <returns>プロモーションの種別</returns>
		public int GetTypeCode()
		{
			return RenreliaNativeBridge.PromoItemGet<int>(2, _index);
		}

		/// <summary>
		/// プロモーションのイベントURLを取得する
		/// </summary>
		/// <returns>プロモーションのイベントURL</returns>
		public string GetEventUrl()
		{
			return RenreliaNativeBridge.PromoItemGet<string>(3, _index);
		}

		/// <summary>
		/// プロモーションの報酬コード、理由コードまたは、文言コードを取得する
		/// </summary>
		/// <returns>プロモーションの報酬コード、理由コード、または文言コード</returns>
		public string GetRewardCode()
		{
			return RenreliaNativeBridge.PromoItemGet<string>(4, _index);
		}

		/// <summary>
		/// プロモーションの報酬数、理由値、文言インデックスを取得する
		/// </summary>
		/// <returns>プロモーションの報酬数、または理由値、文言インデックス</returns>
		public int GetRewardValue()
		{
			return RenreliaNativeBridge.PromoItemGet<int>(5, _index);
		}

		/// <summary>
		/// プロモーションのバブルテキストを取得する
		/// </summary>
		/// <returns>プロモーションのバブルテキスト</returns>
		public string GetBubbleText()
		{
			return RenreliaNativeBridge.PromoItemGet<string>(6, _index);
		}

		/// <summary>
		/// プロモーションのボタンURLを取得する
		/// </summary>
		/// <returns>プロモーションのボタンURL</returns>
		public string GetButtonUrl()
		{
			return RenreliaNativeBridge.PromoItemGet<string>(7, _index);
		}

		/// <summary>
		/// プロモーションの縦向き画像パスを取得する
		/// </summary>
		/// <returns>プロモーションの縦向き画像パス</returns>
		public string GetPromotionBannerPortUrl()
		{
			return RenreliaNativeBridge.PromoItemGet<string>(8, _index);
		}

		/// <summary>
		/// プロモーションの横向き画像パスを取得する
		/// </summary>
		/// <returns>プロモーションの横向き画像パス</returns>
		public string GetPromotionBannerLandUrl()
		{
			return RenreliaNativeBridge.PromoItemGet<string>(9, _index);
		}
	}

	/// <summary>
	/// プロモーションイベントの状態を取得する
	/// </summary>
	/// <param name="callback">RENRELIACheckPromotionCBインターフェースを実装したクラスのインスタンス</param>
	/// <returns>APIが成功したかの結果</returns>
	public static bool CheckPromotion(RENRELIACheckPromotionCB callback)
	{
		// Always returns true; the promotion state arrives later, only through the callback.
		RenreliaNativeBridge.CgpCall(0, callback);
		return true;
	}

	/// <summary>
	/// エンドア上のイベントの種別情報を取得する
	/// </summary>
	/// <returns>イベント情報のインスタンス</returns>
	public static RENRELIAPromotionInfo GetPromotionInfo()
	{
		// Returns a new stateless wrapper each time. All data comes from the bridge when its
		// getters run.
		var info = new RENRELIAPromotionInfo();
		return info;
	}

	/// <summary>
	/// エンドア上のイベントページをブラウザで開く
	/// </summary>
	/// <returns>APIが成功したかの結果</returns>
	public static bool LaunchPromotion()
	{
		return RenreliaNativeBridge.CgpGet<bool>(0);
	}

	/// <summary>
	/// 報酬付与が完了したことを、エンドアのサーバーに通知する
	/// </summary>
	/// <returns>APIが成功したかの結果</returns>
	public static bool CompletePromotion(bool isInstall = false)
	{
		if (isInstall)
		{
			// Install completion uses selector 1 and the other uses 2. The per-item overload uses
			// 5 and 6 the same way.
			return RenreliaNativeBridge.CgpGet<bool>(1);
		}
		else
		{
			return RenreliaNativeBridge.CgpGet<bool>(2);
		}
	}

	/// <summary>
	/// カスタムデータを送信する
	/// </summary>
	/// <param name="key">カスタムデータのキー</param>
	/// <param name="value">カスタムデータの値</param>
	/// <param name="callback">カスタムデータ送信の結果を受け取るコールバック</param>
	public static void SendCustomData(string key, Int64 value, RENRELIASendCustomDataCB callback)
	{
		// Nothing is returned, so the outcome is reported only through callback.
		RenreliaNativeBridge.CgpCall(1, callback, key, value);
	}

	/// <summary>
	/// アイテムごとの情報を含んだプロモーション情報を取得する
	/// </summary>
	/// <param name="callback">RENRELIACheckPromotionMapCBインターフェースを実装したクラスのインスタンス</param>
	/// <returns>APIが成功したかの結果</returns>
	public static bool CheckPromotion(RENRELIACheckPromotionMapCB callback)
	{
		// As in the single-state overload, this always returns true and the map comes through
		// callback.
		RenreliaNativeBridge.CgpCall(2, callback);
		return true;
	}

	/// <summary>
	/// 指定したタイプで利用可能なプロモーションを取得する
	/// </summary>
	/// <param name="shapeType">プロモーションのタイプ</param>
	/// <returns>プロモーションのインスタンスのリスト</returns>
	public static List<RENRELIAPromotionItem> GetPromotionInfo(RENRELIAShapeType shapeType)
	{
		List<RENRELIAPromotionItem> promotionItems = new List<RENRELIAPromotionItem>();
		// The bridge returns either null or a string whose first integer is the item count,
		// followed by that many item indices.
		var idsStr = RenreliaNativeBridge.CgpGet<string>(3, (int)shapeType);

		// null is passed on to the caller. It is distinct from the empty list returned when the
		// count is 0.
		if (idsStr != null)
		{
			// GetIntValue takes the string by ref and consumes it from the front, so the count
			// must be read before the indices. This StringBuilder is not the one in System.Text,
			// which is not imported.
			var count = StringBuilder.GetIntValue(ref idsStr);
			for (var i = 0; i < count; ++i)
			{
				var objIndex = StringBuilder.GetIntValue(ref idsStr);
				var item = new RENRELIAPromotionItem(objIndex);
				// Each item keeps its native object until disposed, so the caller must dispose
				// every item in the list.
				promotionItems.Add(item);
			}
			return promotionItems;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// エンドア上のイベントページをブラウザで開く
	/// </summary>
	/// <param name="item">アイテムごとに取り扱うプロモーションのインスタンス</param>
	/// <returns>APIが成功したかの結果</returns>
	public static bool LaunchPromotion(RENRELIAPromotionItem item)
	{
		// A null item throws NullReferenceException before the bridge is reached.
		return RenreliaNativeBridge.CgpGet<bool>(4, item.GetRENRELIAPromotionItemId());
	}

	/// <summary>
	/// 報酬付与が完了したことを、エンドアのサーバーに通知する
	/// </summary>
	/// <param name="item">報酬付与を完了させるアイテムのインスタンス</param>
	/// <returns>APIが成功したかの結果</returns>
	public static bool CompletePromotion(RENRELIAPromotionItem item, bool isInstall = false)
	{
		if (isInstall)
		{
			return RenreliaNativeBridge.CgpGet<bool>(5, item.GetRENRELIAPromotionItemId());
		}
		else
		{
			return RenreliaNativeBridge.CgpGet<bool>(6, item.GetRENRELIAPromotionItemId());
		}
	}
	
	/// <summary>
	/// エンドア上のイベントのページをブラウザで開く
	/// </summary>
	/// <returns>APIが成功したかの結果</returns>
	public static bool LaunchPromotionListInWeb()
	{
		return RenreliaNativeBridge.CgpGet<bool>(7);
	}
	
}
