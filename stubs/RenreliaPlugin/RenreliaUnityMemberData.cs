// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityMemberData
// (the member data storage: a key/value store per member).
using System.Collections.Generic;
using System.Linq;

namespace RenreliaPlugin
{
    public partial class State
    {
        /// <summary>Each member's stored keys and values, by member no.</summary>
        public readonly Dictionary<long, Dictionary<string, string>> MemberDataStore = new Dictionary<long, Dictionary<string, string>>();
    }

    public class RenreliaUnityMemberData
    {
        const int NOT_LOGGED_IN = 1, INVALID = 4099;
        static State S { get { return Platform.S; } }

        public void renreliaSaveMemberData(string[] keys, string[] values, int handle)
        {
            int code = Refuse(keys);
            if (code == 0 && values.Length != keys.Length) code = INVALID;
            if (code == 0)
                for (int i = 0; i < keys.Length; i++) Store(S.LoggedIn.MemberNo)[keys[i]] = values[i] ?? "";
            Platform.Callback("RENRELIASaveMemberDataCB", "OnMemberDataSave", handle, new Msg().Result(code, Why(code)));
        }

        public void renreliaLoadMemberData(string[] keys, int handle)
        {
            Load(S.LoggedIn == null ? 0 : S.LoggedIn.MemberNo, keys, handle);
        }

        public void renreliaLoadMemberDataFromMemberNo(long memberNo, string[] keys, int handle) { Load(memberNo, keys, handle); }

        /// <summary>The asked keys the member has stored; keys never stored are left out.</summary>
        void Load(long memberNo, string[] keys, int handle)
        {
            int code = Refuse(keys);
            string why = Why(code);
            if (code == 0 && S.FindMember(memberNo) == null) { code = INVALID; why = "Unknown member " + memberNo; }
            Dictionary<string, string> found = new Dictionary<string, string>();
            if (code == 0)
                foreach (string key in keys)
                    if (Store(memberNo).TryGetValue(key, out string value)) found[key] = value;
            Platform.Callback("RENRELIALoadMemberDataCB", "OnMemberDataLoad", handle,
                new Msg().Map(found, (m, k) => m.Str(k), (m, v) => m.Str(v)).Result(code, why));
        }

        /// <summary>Removes the keys; keys never stored are no error.</summary>
        public void renreliaRemoveMemberData(string[] keys, int handle)
        {
            int code = Refuse(keys);
            if (code == 0)
                foreach (string key in keys) Store(S.LoggedIn.MemberNo).Remove(key);
            Platform.Callback("RENRELIARemoveMemberDataCB", "OnMemberDataRemove", handle, new Msg().Result(code, Why(code)));
        }

        static Dictionary<string, string> Store(long memberNo)
        {
            if (!S.MemberDataStore.TryGetValue(memberNo, out Dictionary<string, string> data)) S.MemberDataStore[memberNo] = data = new Dictionary<string, string>();
            return data;
        }

        /// <summary>Signed in, and at least one key, none of them empty.</summary>
        static int Refuse(string[] keys)
        {
            return S.LoggedIn == null ? NOT_LOGGED_IN : keys.Length == 0 || keys.Any(string.IsNullOrEmpty) ? INVALID : 0;
        }

        static string Why(int code) { return code == NOT_LOGGED_IN ? "Not logged in" : code == INVALID ? "Keys must be given and not empty" : ""; }
    }
}
