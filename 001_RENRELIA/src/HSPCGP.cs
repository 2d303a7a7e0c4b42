/*
 * Wraps promotion calls by forwarding each one to static methods of the Android class named
 * "RenreliaUnityCgp" through RENRELIAAndroidManager.CallStatic. The promotion checks and the
 * custom-data send first register a callback with RENRELIACallbackHandler and pass only the
 * returned int handle across. Promotion data is reached through int handles that Android returns.
 * GetPromotionInfo wraps one such handle in a RENRELIAPromotionInfo. The shape-type overload
 * parses a string of handles into RENRELIAPromotionItem objects, whose ids LaunchPromotion and
 * CompletePromotion send back. Each wrapper object holds its handle, and its Dispose releases that
 * handle through NativePluginManager along with the Android wrapper it keeps.
 */
using System;
using System.Collections.Generic;
using EVDANO.Renrelia;

/// <summary>
/// 프로모션 관련 API의 Wrapper class.
/// </summary>
public class HSPCGP
{

    /** 프로모션 정보를 확인하는 기능 */
    public interface RENRELIACheckPromotionCB
    {
        /// <summary>
        /// promotionState reports one RENRELIAPromotionState value for the whole check.
        /// </summary>
        void OnCheckPromotion(HSPCGP.RENRELIAPromotionState promotionState, RENRELIAResult result);
    }
    /// <summary>
    /// The returned bool is the Android method's return value; the promotion state is not part of
    /// it, and only RENRELIACheckPromotionCB.OnCheckPromotion carries a RENRELIAPromotionState.
    /// </summary>
    public static bool CheckPromotion(HSPCGP.RENRELIACheckPromotionCB callback)
    {
        RENRELIALog.Debug("Check promotion");
        // The callback is turned into an int handle, and only that number is passed to the Android
        // call.
        int checkPromotionHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        return renreliaCheckPromotion(checkPromotionHandle);
    }

    /// <summary>
    /// Only the first two values are explicit, so REWARD_REQUIRED continues as 2 and
    /// PROMOTION_REWARD_EXISTS as 3.
    /// </summary>
    public enum RENRELIAPromotionState
    {
        RENRELIA_CGP_NONE = 0,
        RENRELIA_CGP_PROMOTION_EXISTS = 1,
        RENRELIA_CGP_REWARD_REQUIRED,
        RENRELIA_CGP_PROMOTION_REWARD_EXISTS
    }

    public interface RENRELIACheckPromotionMapCB
    {
        /// <summary>
        /// Unlike RENRELIACheckPromotionCB, this callback gets a map of ints instead of a single state.
        /// Its keys and values are whatever the native side reports.
        /// </summary>
        void OnCheckPromotion(Dictionary<int, int> promotionStateMap, RENRELIAResult renreliaResult);
    }

    /// <summary>
    /// The overload is picked by the callback's interface type. Passing a
    /// RENRELIACheckPromotionMapCB routes to the Android method renreliaCheckPromotionMap instead
    /// of renreliaCheckPromotion, while registration and the bool return work as in the
    /// single-state overload.
    /// </summary>
    public static bool CheckPromotion(RENRELIACheckPromotionMapCB callback)
    {
        RENRELIALog.Debug("Check promotion");
        int checkPromotionHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        return renreliaCheckPromotionMap(checkPromotionHandle);
    }

    /* 프로모션 정보에 대한 편리한 표현형을 제공하는 class */
    public class RENRELIAPromotionInfo : IDisposable
    {
        /// <summary>
        /// Int handle issued by the Android side. Every getter passes it back to name this
        /// promotion, and Dispose releases it.
        /// </summary>
        private int promotionInfoNum;
        /// <summary>
        /// Created once in the constructor and reused by every getter until Dispose releases it.
        /// </summary>
        private RENRELIAAndroidManager androidClass = null;

        public RENRELIAPromotionInfo(int promotionInfoNum)
        {
            this.promotionInfoNum = promotionInfoNum;
            this.androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp");
        }

        /// <summary>
        /// Releases the handle first, then the wrapper. The getters still read both fields
        /// afterwards, so call this only once the promotion is no longer read.
        /// </summary>
        public void Dispose()
        {
            NativePluginManager.ReleaseObject(this.promotionInfoNum);
            this.androidClass.Dispose();
        }
        
        public int GetPromotionId()
        {
            return renreliaGetPromotionId(promotionInfoNum);
        }

        public int GetTypeCode()
        {
            return renreliaGetPromotionTypeCode(promotionInfoNum);
        }

        /// <summary>
        /// isInstall defaults to false and is sent to Android as a second argument next to the
        /// handle. Every string and reward getter in this class takes the same flag.
        /// </summary>
        public string GetEventUrl(bool isInstall = false)
        {
            // The raw Java string passes through Util.GetSystemString before it is returned.
            // RENRELIAPromotionItem getters skip this step.
            return Util.GetSystemString(renreliaGetPromoEventUrl(promotionInfoNum, isInstall));
        }

        public string GetRewardCode(bool isInstall = false)
        {
            return Util.GetSystemString(renreliaGetPromoRewardCode(promotionInfoNum, isInstall));
        }

        /// <summary>
        /// Unlike the string getters, the int result is returned as it comes, without
        /// Util.GetSystemString.
        /// </summary>
        public int GetRewardValue(bool isInstall = false)
        {
            return renreliaGetPromoRewardValue(promotionInfoNum, isInstall);
        }

        public string GetBubbleText(bool isInstall = false)
        {
            return Util.GetSystemString(renreliaGetPromoBubbleText(promotionInfoNum, isInstall));
        }

        public string GetButtonUrl(bool isInstall = false)
        {
            return Util.GetSystemString(renreliaGetPromoButtonUrl(promotionInfoNum, isInstall));
        }

        public string GetPromotionBannerPortUrl(bool isInstall = false)
        {
            return Util.GetSystemString(renreliaGetPromoBannerPortUrl(promotionInfoNum, isInstall));
        }

        public string GetPromotionBannerLandUrl(bool isInstall = false)
        {
            return Util.GetSystemString(renreliaGetPromoBannerLandUrl(promotionInfoNum, isInstall));
        }

        /// <summary>
        /// Each private bridge sends its own Android method name, the handle and isInstall where
        /// present through the shared wrapper, then returns the typed result of CallStatic.
        /// </summary>
        private int renreliaGetPromotionId(int promotionInfoNum)
        {
            return this.androidClass.CallStatic<int>("renreliaGetPromotionId", promotionInfoNum);
        }

        private int renreliaGetPromotionTypeCode(int promotionInfoNum)
        {
            return this.androidClass.CallStatic<int>("renreliaGetPromotionTypeCode", promotionInfoNum);
        }

        private string renreliaGetPromoEventUrl(int promotionInfoNum, bool isInstall)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoEventUrl", promotionInfoNum, isInstall);
        }

        private string renreliaGetPromoRewardCode(int promotionInfoNum, bool isInstall)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoRewardCode", promotionInfoNum, isInstall);
        }

        private int renreliaGetPromoRewardValue(int promotionInfoNum, bool isInstall)
        {
            return this.androidClass.CallStatic<int>("renreliaGetPromoRewardValue", promotionInfoNum, isInstall);
        }

        private string renreliaGetPromoBubbleText(int promotionInfoNum, bool isInstall)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoBubbleText", promotionInfoNum, isInstall);
        }

        private string renreliaGetPromoButtonUrl(int promotionInfoNum, bool isInstall)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoButtonUrl", promotionInfoNum, isInstall);
        }

        private string renreliaGetPromoBannerPortUrl(int promotionInfoNum, bool isInstall)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoBannerPortUrl", promotionInfoNum, isInstall);
        }

        private string renreliaGetPromoBannerLandUrl(int promotionInfoNum, bool isInstall)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoBannerLandUrl", promotionInfoNum, isInstall);
        }
    }

    /* 프로모션 정보를 가져오는 기능 */
    public static HSPCGP.RENRELIAPromotionInfo GetPromotionInfo()
    {
        RENRELIALog.Debug("Get promotion");
        // Android returns a handle, and a negative value means there is no promotion. For example,
        // -1 returns null, while 0 or 5 is wrapped in a new RENRELIAPromotionInfo.
        int promotionInfoHandle = renreliaGetPromotionInfo();
        if (promotionInfoHandle < 0)
        {
            return null;
        }

        // The caller owns the returned object and should Dispose it to release the handle and its
        // wrapper.
        RENRELIAPromotionInfo promotionInfo = new RENRELIAPromotionInfo(promotionInfoHandle);

        return promotionInfo;
    }

    /// <summary>
    /// NORMAL is 0 and the rest continue, so ENDING is 1 and FREECHARGE is 2.
    /// GetPromotionInfo(shapeType) sends this number to Android.
    /// </summary>
    public enum RENRELIAShapeType
    {
        NORMAL = 0,
        ENDING,
        FREECHARGE
    }

    /* 프로모션 항목 */
    public class RENRELIAPromotionItem : IDisposable
    {
        /// <summary>
        /// Android-issued handle for one promotion item. It also serves as the item's id in
        /// LaunchPromotion and CompletePromotion.
        /// </summary>
        private int promotionItemNum;
        private RENRELIAAndroidManager androidClass = null;
        public RENRELIAPromotionItem(int promotionItemNum)
        {
            this.promotionItemNum = promotionItemNum;
            this.androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp");
        }

        public void Dispose()
        {
            NativePluginManager.ReleaseObject(this.promotionItemNum);
            this.androidClass.Dispose();
        }
        
        /// <summary>
        /// Returns the stored handle itself without an Android call; this is the value the static
        /// Launch and Complete overloads send back.
        /// </summary>
        public int GetRENRELIAPromotionItemId()
        {
            return promotionItemNum;
        }

        public int GetPromotionId()
        {
            return renreliaGetPromoItemPromotionId(promotionItemNum);
        }

        /// <summary>
        /// GetPromotionType and GetTypeCode call different Android methods,
        /// renreliaGetPromoItemPromotionType and renreliaGetPromoItemPromotionTypeCode. Both return
        /// a raw int rather than a RENRELIAPromotionType.
        /// </summary>
        public int GetPromotionType()
        {
            return renreliaGetPromoItemPromotionType(promotionItemNum);
        }

        /// <summary>
        /// Item getters send only the handle; none of them takes the isInstall flag that
        /// RENRELIAPromotionInfo getters pass.
        /// </summary>
        public string GetEventUrl()
        {
            return renreliaGetPromoItemEventUrl(promotionItemNum);
        }

        public string GetRewardCode()
        {
            return renreliaGetPromoItemRewardCode(promotionItemNum);
        }

        public int GetRewardValue()
        {
            return renreliaGetPromoItemRewardValue(promotionItemNum);
        }

        public string GetBubbleText()
        {
            return renreliaGetPromoItemBubbleText(promotionItemNum);
        }

        public string GetButtonUrl()
        {
            return renreliaGetPromoItemButtonUrl(promotionItemNum);
        }

        public string GetPromotionBannerPortUrl()
        {
            return renreliaGetPromoItemBannerPortUrl(promotionItemNum);
        }
        
        public string GetPromotionBannerLandUrl()
        {
            return renreliaGetPromoItemBannerLandUrl(promotionItemNum);
        }

        public int GetTypeCode()
        {
            return renreliaGetPromoItemPromotionTypeCode(promotionItemNum);
        }

        /// <summary>
        /// Same bridge pattern as in RENRELIAPromotionInfo, but the Android method names carry the
        /// PromoItem prefix and none takes isInstall.
        /// </summary>
        private int renreliaGetPromoItemPromotionId(int promotionItemNum)
        {
            return this.androidClass.CallStatic<int>("renreliaGetPromoItemPromotionId", promotionItemNum);
        }

        private int renreliaGetPromoItemPromotionType(int promotionItemNum)
        {
            return this.androidClass.CallStatic<int>("renreliaGetPromoItemPromotionType", promotionItemNum);
        }

        private int renreliaGetPromoItemPromotionTypeCode(int promotionItemNum)
        {
            return this.androidClass.CallStatic<int>("renreliaGetPromoItemPromotionTypeCode", promotionItemNum);
        }

        private string renreliaGetPromoItemEventUrl(int promotionItemNum)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoItemEventUrl", promotionItemNum);
        }

        private string renreliaGetPromoItemRewardCode(int promotionItemNum)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoItemRewardCode", promotionItemNum);
        }

        private int renreliaGetPromoItemRewardValue(int promotionItemNum)
        {
            return this.androidClass.CallStatic<int>("renreliaGetPromoItemRewardValue", promotionItemNum);
        }

        private string renreliaGetPromoItemBubbleText(int promotionItemNum)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoItemBubbleText", promotionItemNum);
        }

        private string renreliaGetPromoItemButtonUrl(int promotionItemNum)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoItemButtonUrl", promotionItemNum);
        }

        private string renreliaGetPromoItemBannerPortUrl(int promotionItemNum)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoItemBannerPortUrl", promotionItemNum);
        }

        private string renreliaGetPromoItemBannerLandUrl(int promotionItemNum)
        {
            return this.androidClass.CallStatic<string>("renreliaGetPromoItemBannerLandUrl", promotionItemNum);
        }
    }

    /* 프로모션 항목 타입 */
    public enum RENRELIAPromotionType
    {
        /// <summary>
        /// The values are set explicitly to 1, 2 and 3. Nothing in this class converts the int from
        /// GetPromotionType into this enum.
        /// </summary>
        PROMOTION = 1,
        REWARD = 2,
        INSTALL_REWARD = 3
    }

    /* 특정 Shape Type (NORMAL | ENDING | FREECHARGE)의 프로모션 정보를 가져오는 기능 */
    public static List<HSPCGP.RENRELIAPromotionItem> GetPromotionInfo(HSPCGP.RENRELIAShapeType shapeType)
    {
        RENRELIALog.Debug(string.Format("Get promotion info. Shape type : {0}", shapeType));
        List<RENRELIAPromotionItem> promotionItemNumList = new List<RENRELIAPromotionItem>();

        // Android returns all matching item handles packed into one string, or null.
        string promotionItemNumString = renreliaGetPromotionInfoWithShapeType((int)shapeType);
        // A null string returns null, while a count of 0 returns an empty list, so callers have to
        // check for both.
        if (promotionItemNumString != null)
        {
            int totalNum = 0;
            // The first int read is the item count. GetIntValue takes the string by ref, and the
            // loop relies on each call moving on to the next value. For example, reading 2, then
            // 7, then 9 yields two items wrapping handles 7 and 9.
            bool isSuccess = Util.StringBuilder.GetIntValue(ref promotionItemNumString, ref totalNum);
            for (int i = 0; i < totalNum; ++i)
            {
                int promotionItemNum = 0;
                isSuccess = Util.StringBuilder.GetIntValue(ref promotionItemNumString, ref promotionItemNum);
                // Each handle gets its own item with its own wrapper. The caller owns the list and
                // should Dispose every item in it.
                RENRELIAPromotionItem promotionItem = new RENRELIAPromotionItem(promotionItemNum);
                promotionItemNumList.Add(promotionItem);
            }

            return promotionItemNumList;
        }
        else
        {
            return null;
        }
    }

    /* 프로모션 정보를 이용하여 외부 브라우저를 실행하는 기능 */
    public static bool LaunchPromotion()
    {
        RENRELIALog.Debug("Launch promotion");
        // Calls the Android method renreliaLaunchPromotion with no arguments; the item overload
        // below calls the same method name with an item handle.
        return renreliaLaunchPromotion();
    }


    /* 프로모션 항목을 이용하여 외부 브라우저를 실행하는 기능 */
    public static bool LaunchPromotion(HSPCGP.RENRELIAPromotionItem promotionItem)
    {
        RENRELIALog.Debug(string.Format("Launch promotion. Promotion item : {0}", promotionItem));
        // promotionItem must be non-null, because GetRENRELIAPromotionItemId is called on it
        // directly. The id it returns is the Android handle.
        int promotionItemNum = promotionItem.GetRENRELIAPromotionItemId();
        return renreliaLaunchPromotion(promotionItemNum);
    }

    // Web으로 구매를 유도하기 위해 최상위 Category URL을 openExternalBrowse로 여는 함수.
    public static bool LaunchPromotionListInWeb()
    {
        RENRELIALog.Debug("Launch promotion list in web");
        return renreliaLaunchPromotionListInWeb();
    }

    /* 프로모션 행위에 대한 카운팅 정보를 전달하기 위한 기능 */
    public interface RENRELIASendCustomDataCB
    {
        void OnSendCustomData(RENRELIAResult result);
    }

    /// <summary>
    /// Returns void, so any result of the send can come only through RENRELIASendCustomDataCB.
    /// </summary>
    public static void SendCustomData(string key, long value, RENRELIASendCustomDataCB callback)
    {
        RENRELIALog.Debug(string.Format("Send promotion custom data. Key:{0}, Value:{1}", key, value));
        int sendCustomDataHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        // key, value and the handle are passed to the Android method
        // renreliaSendPromotionCustomData in that order.
        renreliaSendPromotionCustomData(key, value, sendCustomDataHandle);
    }

    /* 프로모션 지급을 완료하는 기능 */
    public static bool CompletePromotion(bool isInstall = false)
    {
        RENRELIALog.Debug("Complete promotion");
        // Without an item only the isInstall flag is sent. The item overload below sends the
        // item's handle first and the flag second.
        return renreliaCompletePromotion(isInstall);
    }

    public static bool CompletePromotion(HSPCGP.RENRELIAPromotionItem promotionItem, bool isInstall = false)
    {
        RENRELIALog.Debug(string.Format("Complete promotion. Item : {0}", promotionItem));
        int promotionItemNum = promotionItem.GetRENRELIAPromotionItemId();
        return renreliaCompletePromotion(promotionItemNum, isInstall);
    }

    [Obsolete("CompleteInstallPromotion() is deprecated, please use CompletePromotion(RENRELIAPromotionItem, true) instead")]
    public static bool CompleteInstallPromotion(HSPCGP.RENRELIAPromotionItem promotionItem)
    {
        RENRELIALog.Debug(string.Format("Complete install promotion. Item : {0}", promotionItem));
        int promotionItemNum = promotionItem.GetRENRELIAPromotionItemId();
        // Passing true here makes this call match CompletePromotion(promotionItem, true) apart
        // from the log text.
        return renreliaCompletePromotion(promotionItemNum, true);
    }

    private static bool renreliaCheckPromotion(int handle)
    {
        // Static calls open a short-lived RenreliaUnityCgp wrapper per call, unlike the info and item
        // classes, which keep one.
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            return androidClass.CallStatic<bool>("renreliaCheckPromotion", handle);
        }
    }

    /// <summary>
    /// Returns the raw int handle; GetPromotionInfo treats any negative value as no promotion.
    /// </summary>
    private static int renreliaGetPromotionInfo()
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            return androidClass.CallStatic<int>("renreliaGetPromotionInfo");
        }
    }

    private static bool renreliaLaunchPromotion()
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            return androidClass.CallStatic<bool>("renreliaLaunchPromotion");
        }
    }

    private static bool renreliaCompletePromotion(bool isInstall)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            return androidClass.CallStatic<bool>("renreliaCompletePromotion", isInstall);
        }
    }

     /// <summary>
     /// This is the one bridge here that returns nothing, so CallStatic is used without a type
     /// argument.
     /// </summary>
     private static void renreliaSendPromotionCustomData(string key, long value, int handle)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            androidClass.CallStatic("renreliaSendPromotionCustomData", key, value, handle);
        }
    }

    private static bool renreliaCheckPromotionMap(int handle)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            return androidClass.CallStatic<bool>("renreliaCheckPromotionMap", handle);
        }
    }

    /// <summary>
    /// Returns the packed handle string that GetPromotionInfo(shapeType) parses; shapeType arrives
    /// already cast to int.
    /// </summary>
    private static string renreliaGetPromotionInfoWithShapeType(int shapeType)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            return androidClass.CallStatic<string>("renreliaGetPromotionInfoWithShapeType", shapeType);
        }
    }

    /// <summary>
    /// The renreliaLaunchPromotion and renreliaCompletePromotion overload pairs each call the same
    /// Android method name and differ only in the arguments sent.
    /// </summary>
    private static bool renreliaLaunchPromotion(int promotionItemNum)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            return androidClass.CallStatic<bool>("renreliaLaunchPromotion", promotionItemNum);
        }
    }

    private static bool renreliaLaunchPromotionListInWeb()
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            return androidClass.CallStatic<bool>("renreliaLaunchPromotionListInWeb");
        }
    }

    private static bool renreliaCompletePromotion(int promotionItemNum, bool isInstall)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityCgp"))
        {
            return androidClass.CallStatic<bool>("renreliaCompletePromotion", promotionItemNum, isInstall);
        }
    }
}
