using EVDANO.Renrelia;
using System.Collections.Generic;

public class RENRELIAMemberDataStorage {

    public interface RENRELIALoadMemberDataCB
    {
        void OnMemberDataLoad(Dictionary<string, string> dataDic, RENRELIAResult result);
    }
    public interface RENRELIASaveMemberDataCB
    {
        void OnMemberDataSave(RENRELIAResult result);
    }
    public interface RENRELIARemoveMemberDataCB
    {
        void OnMemberDataRemove(RENRELIAResult result);
    }

    /// @brief  멤버 데이터 저장소에 데이터를 저장하는 함수.
    ///
    /// @param dataDic [in] 멤버 데이터 저장소에 저장을 원하는 데이터 (key/value 쌍)
    /// @param callback [in] 멤버 데이터 저장소 Save 결과를 수신받을 callback 함수
	public static void SaveMemberData(Dictionary<string, string> dataDic, RENRELIASaveMemberDataCB callback)
    {
        RENRELIALog.Debug("Save member data");
        int saveHandle = RENRELIACallbackHandler.RegisterCallback(callback);

        string[] keys = new string[dataDic.Count];
        string[] values = new string[dataDic.Count];

        int i = 0;
        foreach( KeyValuePair<string, string> item in dataDic )
        {
            keys[i] = item.Key;
            values[i] = item.Value;
            i++;
        }

        renreliaSaveMemberData(keys, keys.Length, values, values.Length, saveHandle);
    }

    /// @brief  멤버 데이터 저장소에서 데이터를 로딩하는 함수.
    ///
    /// @param keyList [in] 가져온 string 타입의 key List
    /// @param callback [in] 멤버 데이터 저장소의 Load 결과를 수신받을 Callback
    public static void LoadMemberData(List<string> keyList, RENRELIALoadMemberDataCB callback)
    {   
        RENRELIALog.Debug("Load member data");
        int saveHandle = RENRELIACallbackHandler.RegisterCallback(callback);

        string[] keys = new string[keyList.Count];

        int i = 0;
        foreach( string key in keyList)
        {
            keys[i] = key;
            i++;
        }

        renreliaLoadMemberData(keys, keys.Length, saveHandle);
    }

    /// @brief  멤버 데이터 저장소에 저장된 데이터를 삭제하는 함수.
    ///
    /// @param keyList [in] 삭제할 key List
    /// @param callback [in] 삭제 결과를 수신받을 callback
    public static void RemoveMemberData(List<string> keyList, RENRELIARemoveMemberDataCB callback)
    {
        RENRELIALog.Debug("Remove member data");
        int saveHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        
        string[] keys = new string[keyList.Count];
        int i =0;
        
        foreach( string key in keyList)
        {
            keys[i] = key;
            i++;
        }

        renreliaRemoveMemberData(keys, keys.Length, saveHandle);
    }

    /// @brief  멤버 데이터 저장소에서 특정 멤버의 데이터를 로딩하는 함수.
    ///
    /// @param memberNo [in] 데이터를 가져오려는 멤버의 memberNo
    /// @param keyList [in] 가져오려는 데이터의 key List
    /// @param callback [in] 멤버 데이터 저장소의 Load 결과를 수신받을 Callback
    public static void LoadMemberDataFromMemberNo(long memberNo, List<string> keyList, RENRELIALoadMemberDataCB callback)
    {
        RENRELIALog.Debug(string.Format("Load member data. Member no : {0}", memberNo));
        int saveHandle = RENRELIACallbackHandler.RegisterCallback(callback);

        string[] keys = new string[keyList.Count];

        int i = 0;
        foreach (string key in keyList)
        {
            keys[i] = key;
            i++;
        }

        renreliaLoadMemberDataFromMemberNo(memberNo, keys, keys.Length, saveHandle);

    }
    
    private static void renreliaLoadMemberData(string[] keys, int keyCount, int handle)
    {
#if UNITY_ANDROID && !UNITY_EDITOR   
        using (RENRELIAAndroidManager androidManager = new RENRELIAAndroidManager("RenreliaUnityMemberData"))
        {
            androidManager.CallStatic("renreliaLoadMemberData", keys, handle);
        }
#endif
    }

    private static void renreliaSaveMemberData(string[] keys, int keyCount, string[] values, int valueCount, int handle)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        using (RENRELIAAndroidManager androidManager = new RENRELIAAndroidManager("RenreliaUnityMemberData"))
        {
            androidManager.CallStatic("renreliaSaveMemberData", keys, values, handle);
        }
#endif
    }

	private static void renreliaRemoveMemberData(string[] keys, int keyCount, int handle)
	{
#if UNITY_ANDROID && !UNITY_EDITOR      
        using (RENRELIAAndroidManager androidManager = new RENRELIAAndroidManager("RenreliaUnityMemberData"))
        {
            androidManager.CallStatic("renreliaRemoveMemberData", keys, handle);
        }
#endif
    }

    private static void renreliaLoadMemberDataFromMemberNo(long memberNo, string[] keys, int keyCount, int handle)
    {
    #if UNITY_ANDROID && !UNITY_EDITOR
        using (RENRELIAAndroidManager androidManager = new RENRELIAAndroidManager("RenreliaUnityMemberData"))
        {
            androidManager.CallStatic("renreliaLoadMemberDataFromMemberNo", memberNo, keys, handle);
        }
    #endif
    }
}
