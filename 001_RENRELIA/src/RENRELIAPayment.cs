using UnityEngine;
using System.Collections.Generic;
using EVDANO.Renrelia;
using System;

/**
 * RENRELIA 결제 모듈 클래스
 */
public class RENRELIAPayment {
    /**
     * 유저가 상품을 구매할 때 사용하는 콜백 인터페이스
     */
    public interface RENRELIAPurchaseCB {
        /**
         * 유저 상품 구매 후 불리는 콜백
         * @param result 결제 결과
         */
        void OnPurchase(RENRELIAResult result);
    }

    /**
     * RENRELIA 스토어에 등록한 상품 정보를 읽을 때 사용하는 콜백 인터페이스
     */
    public interface RENRELIAProductInfosCB {
        /**
         * RENRELIA 상품 정보를 읽은 후 불리는 콜백
         * @param productInfos 상품 정보 리스트
         * @param result call response
         */
        void onProductInfos(List<RENRELIAPaymentProductInfo> productInfos, RENRELIAResult result);
    }

    public interface RENRELIAStoreProductInfoCB {
        void onProductInfos(List<StoreProductInfo> storeProductInfoList);
    }

    public interface RENRELIAGoogleProductInfoCB {
        void onProductInfos(List<GoogleProductInfo> googleProductInfoList);
    }

    /**
     * 상품 구매를 시작할 때 호출하는 메서드
     *
     * @param productId   구매할 상품 아이디
     * @param callback    상품 구매 결과를 받는 콜백 인터페이스
     * @return            결제 모듈 호출의 성공/실패 여부
     */
    public static bool Purchase(string productId, RENRELIAPurchaseCB callback) {
        RENRELIALog.Debug(string.Format("Purchase. Product ID : {0}", productId));

        // The handle ties the asynchronous Java result back to this callback, so it must be
        // registered before the Java call that may answer with it.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        // Returns whether the Java payment module accepted the call; the purchase result itself
        // arrives later through the callback.
        return renreliaPurchase(productId, handle);
    }

    /**
     * 상품을 선물하기 위해 구매할 때 호출하는 메서드
     *
     * @param productId   구매할 상품 아이디
     * @param receiverMemberNo 선물 받을 사용자의 회원번호
     * @param callback    상품 구매 결과를 받는 콜백 인터페이스
     * @return            결제 모듈 호출의 성공/실패 여부
     */
    public static bool Purchase(string productId, long receiverMemberNo, RENRELIAPurchaseCB callback) {
        RENRELIALog.Debug(string.Format("Purchase. Product ID : {0}, Member no : {1}", productId, receiverMemberNo));

        // Registered before the call so a result reported with this handle can find its callback.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        // The receiver's member number is passed as a long; narrowing it would send the gift to a
        // different member.
        return renreliaPurchaseGift(productId, receiverMemberNo, handle);
    }

    /**
     * RENRELIA 스토어에 등록한 상품 정보를 읽어드릴 때 호출하는 메서드
     *
     * @param callback    상품 정보 리스트를 전달받는 콜백 인터페이스
     */
    public static void LoadProductInfos(RENRELIAProductInfosCB callback) {
        RENRELIALog.Debug("Load product infos");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaLoadProductInfos(handle);
    }

    /**
     * Google 인앱에 등록된 상품 정보를 읽어들일 때 사용하는 메서드
     *
     * @param productIdList   정보를 읽어들일 상품 ID 리스트
     * @param callback    상품 정보 리스트를 전달받는 콜백 인터페이스
     */

    public static void LoadGoogleIabProductInfos(List<string> productIdList, RENRELIAGoogleProductInfoCB callback)
    {
        RENRELIALog.Debug(string.Format("Load Google product infos"));

        // Registered before the list is copied, so an empty or null list still leaves this handle
        // registered.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        // The Java bridge takes an array, not a List, so the IDs are copied in list order; a null
        // list throws here.
        string[] productIds = new string[productIdList.Count];

        int i = 0;
        foreach (string productId in productIdList)
        {
            productIds[i] = productId;
            i++;
        }

        renreliaLoadGoogleProductInfos(productIds, handle);
    }

    /// <summary>
    /// Sends the product IDs to the Java side's Google promotion redemption and reports the outcome
    /// through the callback.
    /// </summary>
    public static void Redeem(List<string> productIdList, Action<RENRELIAResult> callback)
    {
        RENRELIALog.Debug("Redeem with Google promotion");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        // Copied into an array because the Java bridge takes arrays; an empty list sends an empty
        // array.
        string[] productIds = new string[productIdList.Count];
        int i = 0;
        foreach (string productId in productIdList)
        {
          productIds[i] = productId;
          i++;
        }

        renreliaRedeemWithGooglePromotion(productIds, handle);
    }

    /// <summary>
    /// Only a query of the Java side's state; it registers no callback and starts no redemption.
    /// </summary>
    public static bool IsReceivedRedeemBroadcast()
    {
      return renreliaIsReceivedRedeemBroadcast();
    }

    public static bool ClosePaymentService() {
        RENRELIALog.Debug("Close payment service");

        return renreliaClosePaymentService();
    }

    private static bool renreliaPurchase(string productId, int handle) {
        // Each call opens its own Java class wrapper and disposes it when the call returns, so no
        // Java reference outlives the call.
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityPayment")) {
            return androidClass.CallStatic<bool>("renreliaPurchase", productId, handle);
        }
    }

    private static bool renreliaPurchaseGift(string productId, long receiverMemberNo, int handle) {
        RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityPayment");

        try {
            return androidClass.CallStatic<bool>("renreliaPurchaseGift", productId, receiverMemberNo, handle);
        }
        finally {
            // The null check is defensive; the constructor either returns an object or throws.
            if (androidClass != null) androidClass.Dispose();
        }
    }

    private static bool renreliaClosePaymentService() {
        RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityPayment");

        try {
            return androidClass.CallStatic<bool>("renreliaClosePaymentService");
        }
        finally {
            if (androidClass != null) androidClass.Dispose();
        }
    }

    private static void renreliaLoadProductInfos(int handle) {
        RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityPayment");

        try {
            androidClass.CallStatic("renreliaLoadProductInfos", handle);
        }
        finally {
            if (androidClass != null) androidClass.Dispose();
        }
    }

    private static void renreliaLoadGoogleProductInfos(string[] productIds, int handle) {
        RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityPayment");

        try {
            androidClass.CallStatic("renreliaLoadGoogleProductInfos", productIds, handle);
        }
        finally {
            if (androidClass != null) androidClass.Dispose();
        }
    }

    private static void renreliaRedeemWithGooglePromotion(string[] productIds, int handle)
    {
      RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityPayment");

      try
      {
        androidClass.CallStatic("renreliaRedeemWithGooglePromotion", productIds, handle);
      }
      finally
      {
        if (androidClass != null) androidClass.Dispose();
      }
    }

    private static bool renreliaIsReceivedRedeemBroadcast()
    {
      RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityPayment");

      try
      {
        return androidClass.CallStatic<bool>("renreliaIsReceivedRedeemBroadcast");
      }
      finally
      {
        if (androidClass != null) androidClass.Dispose();
      }
    }

}
