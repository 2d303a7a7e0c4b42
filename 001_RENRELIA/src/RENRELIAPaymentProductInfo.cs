using System;
using System.Collections.Generic;
using EVDANO.Renrelia;

/**
 * RENRELIA 결제 상품 정보
 */
public class RENRELIAPaymentProductInfo : IDisposable {

    /// <summary>
    /// Number that identifies the native product object; each getter passes it to Java and Dispose
    /// releases it.
    /// </summary>
    private int productInfoNum;
    /// <summary>
    /// Held for the object's lifetime and reused by every getter; it is only released in Dispose.
    /// </summary>
    private RENRELIAAndroidManager androidClass;
    private string productID;
    private string productName;
    private string productDescription;
    private string poductInformation;
    private string currency;
    private double price;
    private string validStartDate;
    private string validEndDate;
    private List<RENRELIAPaymentItemInfo> itemInfos;

    /** @cond 사용안하는 API는 API문서에 표시하지 않음 */
    public RENRELIAPaymentProductInfo(int productInfoNum) {
        this.productInfoNum = productInfoNum;
        androidClass = new RENRELIAAndroidManager("RenreliaUnityPayment");
    }
    /** @endcond */

    /**
     * 리소스 해제
     */
    public void Dispose() {
        // Releases the native object first; calling a getter after Dispose uses a released handle
        // and a disposed wrapper.
        NativePluginManager.ReleaseObject(productInfoNum);

        androidClass.Dispose();
    }

    /**
     * 상품 아이디 획득
     *
     * @return  상품 아이디
     */
    public string GetProductID() {
        return Util.GetSystemString(renreliaGetProductId(productInfoNum));
    }

    /**
     * 상품 이름 획득
     *
     * @return  상품 이름
     */
    public string GetProductName() {
        return Util.GetSystemString(renreliaGetProductName(productInfoNum));
    }

    /**
     * 상품 등록 시 입력한 상품 설명 획득
     *
     * @return  상품 설명
     */
    public string GetProductDescription() {
        return Util.GetSystemString(renreliaGetProductDescription(productInfoNum));
    }

    /**
     * 상품 등록 시 입력한 상품 내용 획득
     *
     * @return  상품 내용
     */
    public string GetProductInformation() {
        return Util.GetSystemString(renreliaGetProductInformation(productInfoNum));
    }

    /**
     * 상품의 결제에 사용한 화폐 종류의 심볼(₩, $ ...) 획득
     *
     * @return  화폐 심볼
     */
    public string GetCurrency() {
        return Util.GetSystemString(renreliaGetCurrency(productInfoNum));
    }

    /**
     * 상품의 가격 획득
     *
     * @return  가격
     */
    public double GetPrice() {
        // The only getter that returns a value directly, without string conversion.
        return renreliaGetPrice(productInfoNum);
    }

    /**
     * 상품 판매 유효 기간 시작일 획득
     *
     * @return  유효 기간 시작일. No Limit 이면 null 리턴
     */
    public string GetValidStartDate() {
        return Util.GetSystemString(renreliaGetValidStartDate(productInfoNum));
    }

    /**
     * 상품 판매 유효 기간 종료일 획득
     *
     * @return  유효 기간 종료일. No Limit 이면 null 리턴
     */
    public string GetValidEndDate() {
        return Util.GetSystemString(renreliaGetValidEndDate(productInfoNum));
    }

    /**
     * 상품을 구성하는 아이템 정보를 획득
     *
     * @return  구성하는 아이템 정보 리스트
     */
    public List<RENRELIAPaymentItemInfo> GetItemInfoList() {
        // The Java side returns every item as one serialized string that the reads below consume
        // from the front.
        string itemInfoList = Util.GetSystemString(renreliaGetItemInfoList(productInfoNum));
        List<RENRELIAPaymentItemInfo> items = new List<RENRELIAPaymentItemInfo>();

        int count = 0;
        // The first field is the item count; if reading it fails, count stays 0 and an empty list
        // is returned.
        bool ret = Util.StringBuilder.GetIntValue(ref itemInfoList, ref count);

        for (int i = 0; i < count; ++i) {
            string itemId = string.Empty;
            string itemName = string.Empty;
            int itemProvideType = 0;
            int itemUseType = 0;
            string itemDescription = string.Empty;
            string itemInformation = string.Empty;
            int itemQuantity = 0;

            // Fields must be read in this exact order, since each read removes its value from the
            // front of the string.
            bool ret1 = Util.StringBuilder.GetStringValue(ref itemInfoList, ref itemId);
            bool ret2 = Util.StringBuilder.GetStringValue(ref itemInfoList, ref itemName);
            bool ret3 = Util.StringBuilder.GetIntValue(ref itemInfoList, ref itemProvideType);
            bool ret4 = Util.StringBuilder.GetIntValue(ref itemInfoList, ref itemUseType);
            bool ret5 = Util.StringBuilder.GetStringValue(ref itemInfoList, ref itemDescription);
            bool ret6 = Util.StringBuilder.GetStringValue(ref itemInfoList, ref itemInformation);
            bool ret7 = Util.StringBuilder.GetIntValue(ref itemInfoList, ref itemQuantity);

            // The read results are not checked, so an item is added even if some of its fields
            // failed to parse and kept their defaults.
            items.Add(new RENRELIAPaymentItemInfo(itemId, itemName, itemProvideType, itemUseType
                , itemDescription, itemInformation, itemQuantity));
        }

        return items;
    }

    private string renreliaGetProductId(int handle) {
        return androidClass.CallStatic<string>("renreliaGetProductId", handle);
    }

    private string renreliaGetProductName(int handle) {
        return androidClass.CallStatic<string>("renreliaGetProductName", handle);
    }

    private string renreliaGetProductDescription(int handle) {
        return androidClass.CallStatic<string>("renreliaGetProductDescription", handle);
    }

    private string renreliaGetProductInformation(int handle) {
        return androidClass.CallStatic<string>("renreliaGetProductInformation", handle);
    }

    private string renreliaGetCurrency(int handle) {
        return androidClass.CallStatic<string>("renreliaGetCurrency", handle);
    }

    private double renreliaGetPrice(int handle) {
        return androidClass.CallStatic<double>("renreliaGetPrice", handle);
    }

    private string renreliaGetValidStartDate(int handle) {
        return androidClass.CallStatic<string>("renreliaGetValidStartDate", handle);
    }

    private string renreliaGetValidEndDate(int handle) {
        return androidClass.CallStatic<string>("renreliaGetValidEndDate", handle);
    }

    private string renreliaGetItemInfoList(int handle) {
        return androidClass.CallStatic<string>("renreliaGetItemInfoList", handle);
    }
}

/**
 * RENRELIA 결제 아이템 정보
 */
public class RENRELIAPaymentItemInfo {

    private string mItemID;
    private string mItemName;
    private RENRELIAItemProvideType mItemProvideType;
    private RENRELIAItemUseType mItemUseType;
    private string mItemDescription;
    private string mItemInfomation;
    private int mItemQuantity;

    /** @cond 사용안하는 API는 API문서에 표시하지 않음 */
    public enum RENRELIAItemProvideType {
        RENRELIA_ITEMPROVIDETYPE_COIN = 0,
        RENRELIA_ITEMPROVIDETYPE_ITEM = 1
    }
    /** @endcond */

    /** @cond 사용안하는 API는 API문서에 표시하지 않음 */
    public enum RENRELIAItemUseType {
        RENRELIA_ITEMUSETYPE_ONCE = 0,
        RENRELIA_ITEMUSETYPE_FOREVER = 1
    }
    /** @endcond */

    /** @cond 사용안하는 API는 API문서에 표시하지 않음 */
    public RENRELIAPaymentItemInfo(string itemId, string itemName, int itemProvideType, int itemUserType, 
            string itemDescription, string itemInformation, int itemQuantity) {
        mItemID = itemId;
        mItemName = itemName;
        // Cast without a range check, so a number outside the enum stays stored as that number.
        mItemProvideType = (RENRELIAItemProvideType)itemProvideType;
        mItemUseType = (RENRELIAItemUseType)itemUserType;
        mItemDescription = itemDescription;
        mItemInfomation = itemInformation;
        mItemQuantity = itemQuantity;
    }
    /** @endcond */

    /**
     * 아이템 아이디 획득
     *
     * @return  아이템 아이디
     */
    public string GetItemID() {
        return mItemID;
    }

    /**
     * 아이템 이름 획득
     *
     * @return  아이템 이름
     */
    public string GetItemName() {
        return mItemName;
    }

    /**
     * 아이템 제공 타입 획득
     *
     * @return  아이템 제공 타입
     */
    public RENRELIAItemProvideType GetItemProvideType() {
        return mItemProvideType;
    }

    /**
     * 아이템 사용 타입 획득
     *
     * @return  아이템 사용 타입
     */
    public RENRELIAItemUseType GetItemUseType() {
        return mItemUseType;
    }

    /**
     * 아이템 설명 획득
     *
     * @return  아이템 설명
     */
    public string GetItemDescription() {
        return mItemDescription;
    }

    /**
     * 아이템 정보 획득
     *
     * @return  아이템 정보
     */
    public string GetItemInfomation() {
        return mItemInfomation;
    }

    /**
     * 아이템의 수량 획득
     *
     * @return  아이템의 수량
     */
    public int GetItemQuantity() {
        return mItemQuantity;
    }
}
