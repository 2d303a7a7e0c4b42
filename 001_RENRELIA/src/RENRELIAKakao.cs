using EVDANO.Renrelia;
using System.Collections.Generic;
using System;

public class RENRELIAKakao
{
    public interface RENRELIAQueryRENRELIAMemberNosCB
    {
        void onRENRELIAMemberNosReceive(Dictionary<string, long> memberNoDic, RENRELIAResult result);
    };

    /// @cond HIDDEN_SYMBOLS
    [Obsolete("QueryRENRELIAMemberNos() is deprecated, please use RENRELIASocial.QueryRENRELIAMemberNos instead.", true)]
    /// @endcond
    /// @brief  Kakao ID와 외부 연계용 MemberNo 를 조회하는 함수.
    ///
    /// @param kakaoIds [in] 조회할 Kakao ID List
    /// @param callback [in]  CallBack 수신 객체
    public static void QueryRENRELIAMemberNos(List<string> kakaoIds, RENRELIAQueryRENRELIAMemberNosCB callback)
    {
        RENRELIALog.Debug("Query RENRELIA member no");
        int saveHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        string[] arrStr = new string[kakaoIds.Count];
       
        int i = 0;
        foreach (string kakaoId in kakaoIds)
        {
            arrStr[i] = kakaoId;
            i++;
        }

        renreliaLoadKakaoMemberNos(arrStr, arrStr.Length, saveHandle);
    }

    public interface RENRELIAQueryKakaoIDsCB
    {
        void OnKakaoIDsReceive(Dictionary<long, string> kakaoIdDic, RENRELIAResult result);
    }

    /// @cond HIDDEN_SYMBOLS
    [Obsolete("QueryKakaoIds() is deprecated, please use RENRELIASocial.QueryIdpIds instead.", true)]
    /// @endcond
    /// @brief member no와 Kakao ID를 조회하는 함수.
    ///
    /// @param memberNos [in] 조회할 member no List
    /// @param callback [in] member no와 Kakao ID를 수신받을 callback 함수
    public static void QueryKakaoIds(List<long> memberNos, RENRELIAQueryKakaoIDsCB callback)
    {
        RENRELIALog.Debug("Query Kakao ID");
        int saveHandle = RENRELIACallbackHandler.RegisterCallback(callback);

        long[] arrLong = new long[memberNos.Count];

        int i = 0;
        foreach (long memberNo in memberNos)
        {
            arrLong[i] = memberNo;
            i++;
        }

        renreliaLoadKakaoIds(arrLong, arrLong.Length, saveHandle);
    }

    private static void renreliaLoadKakaoMemberNos(string[] kakaoIds, int count, int handle)
    {
    #if UNITY_ANDROID && !UNITY_EDITOR
        using (RENRELIAAndroidManager androidRenrelia = new RENRELIAAndroidManager("RenreliaUnityKakao"))
        {
            androidRenrelia.CallStatic("renreliaLoadKakaoMemberNos", kakaoIds, handle);
        }
    #endif
    }

    private static void renreliaLoadKakaoIds(long[] memberNos, int count, int handle)
    {
    #if UNITY_ANDROID && !UNITY_EDITOR
        using (RENRELIAAndroidManager androidRenrelia = new RENRELIAAndroidManager("RenreliaUnityKakao"))
        {
            androidRenrelia.CallStatic("renreliaLoadKakaoIds", memberNos, handle);
        }
    #endif
    }
}
