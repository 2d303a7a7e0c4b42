using System.Collections.Generic;

using EVDANO.Renrelia;

/// <summary>
/// 복구가능상품 배송 클래스입니다.
/// </summary>
public class RENRELIAItemDelivery
{
    //! 배송 가능 상품의 정보 클래스 입니다.
    public class RENRELIAItemInfo
    {
        /// <summary>
        /// The per-field notes here follow the code's own names: itemId holds the 일련번호 and
        /// itemSequence the 고유번호.
        /// </summary>
        private string itemId;          //!< 아이템 일련번호
        private long itemSequence;      //!< 아이템 고유번호
        private int quantity;           //!< 상품 개수
        private string storeId;         //!< 스토어별 product id (미리 정상등록 된 경우)
        private long sentMemberNo;      //!< 상품을 보낸 사용자의 member no(운영자가 지급)

        //! 생성자.
        public RENRELIAItemInfo(string itemId, long itemSequence, int quantity, string storeId, long sentMemberNo)
        {
            this.itemId = itemId;
            this.itemSequence = itemSequence;
            this.quantity = quantity;
            this.storeId = storeId;
            this.sentMemberNo = sentMemberNo;
        }

        /// <summary>
        /// 아이템 일련번호를 조회합니다.
        /// </summary>
        /// <returns>The item identifier.</returns>
        public string GetItemId()
        {
            return this.itemId;
        }

        /// <summary>
        /// 아이템 고유번호를 조회합니다.
        /// </summary>
        /// <returns>The item sequence.</returns>
        public long GetItemSequence()
        {
            return this.itemSequence;
        }

        /// <summary>
        /// 상품 개수를 조회합니다.
        /// </summary>
        /// <returns>The quantity.</returns>
        public int GetQuantity()
        {
            return this.quantity;
        }

        /// <summary>
        /// 스토어별 product id (미리 정상등록 된 경우)를 조회합니다.
        /// </summary>
        /// <returns>The store identifier.</returns>
        public string GetStoreId()
        {
            return this.storeId;
        }

        /// <summary>
        /// 상품을 보낸 사용자의 member no(운영자가 지급)을 조회합니다.
        /// </summary>
        /// <returns>The sent member no.</returns>
        public long GetSentMemberNo()
        {
            return this.sentMemberNo;
        }
    }

    /// <summary>
    /// Requests the item delivery.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void RequestItemDelivery(RENRELIARequestItemDeliveryCB callback)
    {
        RENRELIALog.Debug("Request item delivery");

        int callbackHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaRequestItemDelivery(callbackHandle);
    }

    /// <summary>
    /// 지급 받은 아이템을 게임 계정에 적용 후 노드로 Ack를 전송합니다.　
    /// </summary>
    /// <returns>The item delivery.</returns>
    public static bool FinishItemDelivery(long transactionId, List<long> itemSequences)
    {
        RENRELIALog.Debug("Finish item delivery");

        // Copies the list into an array so it can be passed to the plugin. An empty list gives an
        // empty array, and a null list throws.
        long[] array = new long[itemSequences.Count];
        int index = 0;
        foreach(long item in itemSequences)
        {
            array[index] = item;
            index ++;
        }

        // The array length is passed along, but only the transaction id and the array reach the
        // plugin.
        return renreliaFinishItemDelivery(transactionId, array, array.Length);
    }

    #region Native plugin

    private static void renreliaRequestItemDelivery(int handle)
    {
        // Disposed as soon as the call returns; the delivery result arrives later through the
        // callback handle.
        using(var renreliaAndroidManager = new RENRELIAAndroidManager("RenreliaUnityItemDelivery"))
        {
            renreliaAndroidManager.CallStatic("renreliaRequestItemDelivery", handle);
        }
    }

    private static bool renreliaFinishItemDelivery(long transactionId, long[] itemSequenceList, int count)
    {
        var renreliaAndroidManager = new RENRELIAAndroidManager("RenreliaUnityItemDelivery");
        try
        {
            // The value is returned from inside try, and the finally block still disposes the
            // bridge afterwards.
            return renreliaAndroidManager.CallStatic<bool>("renreliaFinishItemDelivery", transactionId, itemSequenceList);
        }
        finally
        {
            if(renreliaAndroidManager != null)
            {
                renreliaAndroidManager.Dispose();
            }
        }
    }
    #endregion

    /// <summary>
    /// 아이템 전달 리퀘스트의 콜백입니다.
    /// </summary>
    public interface RENRELIARequestItemDeliveryCB
    {
        //! 아이템 전달 요청의 결과를 전달합니다.
        void OnRequestItemDelivery(RENRELIAResult result, long transactionId, List<RENRELIAItemInfo> itemInfoList, string receipt);
    }
}
