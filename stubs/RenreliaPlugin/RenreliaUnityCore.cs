// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityCore (init,
// sign-in and account).
using System;
using System.Text.Json;

namespace RenreliaPlugin
{
    public partial class State
    {
        /// <summary>The member this device last signed in as; auto login signs in as it again.</summary>
        public long DeviceMemberNo;
        public bool ServicePropertiesLoaded;
        /// <summary>Server time runs with this machine's clock from the offset.</summary>
        public TimeSpan ServerClockOffset = TimeSpan.Zero;
        public DateTime ServerNow { get { return DateTime.UtcNow + ServerClockOffset; } }
        public readonly JsonElement ServiceProperties = Platform.Seed("Settings.json").GetProperty("serviceProperties");
        public int LaunchingState = Platform.Seed("Settings.json").GetProperty("serviceProperties").GetProperty("launchingState").GetInt32();
    }

    public class RenreliaUnityCore
    {
        const string Core = "RENRELIACore";
        const int GUEST = 1, GOOGLE = 8;
        static State S { get { return Platform.S; } }

        public bool renreliaInit(int gameNo, string gameId, string gameVersion, string gameObjectName)
        {
            S.GameNo = gameNo;
            S.GameId = gameId;
            S.GameVersion = gameVersion;
            S.ObjectName = gameObjectName;
            S.Initialized = gameNo > 0 && !string.IsNullOrEmpty(gameId);
            return S.Initialized;
        }

        /// <summary>The length of the service properties text, or -1 before they are loaded.</summary>
        public int renreliaGetServiceProperties()
        {
            return S.ServicePropertiesLoaded ? S.ServiceProperties.GetRawText().Length : -1;
        }

        public int renreliaGetState() { return S.LoginState; }

        public void renreliaAutoLogin(bool manualLogin, int handle)
        {
            Member m = S.FindMember(S.DeviceMemberNo) ?? S.NewMember(GUEST, "");
            SignIn(m, handle);
        }

        /// <summary>Signs in with an identity provider: the member mapped to that provider on this device.</summary>
        public void renreliaOauthLogin(int oauthProviderType, int handle)
        {
            int loginType = LoginTypeOf(oauthProviderType);
            if (loginType == 0)
            {
                Platform.Callback("RENRELIALoginCB", "OnLogin", handle, new Msg().Result(4099, "Unsupported provider " + oauthProviderType).Bool(false));
                return;
            }
            Member m = null;
            foreach (Member x in S.Members.Values)
                if (x.LoginType == loginType && x.IdpId == "device-" + loginType) m = x;
            if (m == null)
            {
                m = S.NewMember(loginType, "");
                m.IdpId = "device-" + loginType;
            }
            SignIn(m, handle);
        }

        static int LoginTypeOf(int provider)
        {
            switch (provider)
            {
                case 2: return 3;   // FACEBOOK
                case 4: return 8;   // GOOGLE
                case 5: case 10: case 16: case 17: return 12;   // DRAMETOR
                case 6: return 9;   // NAVER
                case 13: return 6;  // TOAST
                case 14: return GUEST;
                case 20: return 11; // LINE
                case 21: return 13; // PAYCO
                default: return 0;
            }
        }

        void SignIn(Member m, int handle)
        {
            Platform.Event("sReceiveBeforeLoginListenerSet", "OnBeforeLogin");
            m.Ticket = Guid.NewGuid().ToString("N");
            S.LoggedIn = m;
            S.DeviceMemberNo = m.MemberNo;
            S.LoginState = 1;
            S.ServicePropertiesLoaded = true;
            Platform.SendState();
            bool playable = S.LaunchingState == 0;
            Platform.Callback("RENRELIALoginCB", "OnLogin", handle, new Msg().Result().Bool(playable));
            Platform.Event("afterLoginListenerList", "OnAfterLogin");
        }

        public void renreliaLogout(int handle)
        {
            Platform.Event("sReceiveBeforeLogoutListenerSet", "OnBeforeLogout");
            S.LoggedIn = null;
            S.LoginState = 2;
            Platform.SendState();
            Platform.Callback("RENRELIALogoutCB", "OnLogout", handle, new Msg().Result());
            Platform.Event("afterLogoutListenerList", "OnAfterLogout");
        }

        public void renreliaSuspend(int handle)
        {
            S.LoginState = 2;
            Platform.SendState();
            Platform.Callback("RENRELIASuspendCB", "OnSuspend", handle, new Msg().Result());
        }

        /// <summary>Drops the device's member: the next auto login makes a new guest.</summary>
        public void renreliaResetAccount(int handle)
        {
            Platform.Event("sReceiveBeforeResetAccountListenerSet", "OnBeforeResetAccount");
            S.DeviceMemberNo = 0;
            S.LoggedIn = null;
            S.LoginState = 0;
            Platform.SendState();
            Platform.Callback("RENRELIAResetAccountCB", "OnAccountReset", handle, new Msg().Result());
            Platform.Event("afterResetAccountListenerList", "OnAfterResetAccount");
        }

        public void renreliaWithdrawAccount(int handle)
        {
            if (S.LoggedIn == null)
            {
                Platform.Callback("RENRELIAWithdrawAccountCB", "OnAccountWithdraw", handle, new Msg().Result(1, "Not logged in"));
                return;
            }
            S.Members.Remove(S.LoggedIn.MemberNo);
            S.DeviceMemberNo = 0;
            S.LoggedIn = null;
            S.LoginState = 0;
            Platform.SendState();
            Platform.Callback("RENRELIAWithdrawAccountCB", "OnAccountWithdraw", handle, new Msg().Result());
        }

        /// <summary>Mapping with no type chooses Google, as the account picker would.</summary>
        public void renreliaMappingToAccount(int handle) { renreliaMappingToAccountByType(4, handle); }

        public void renreliaMappingToAccountByType(int mappingType, int handle)
        {
            long prev;
            RENRELIAResultOf(Map(mappingType, false, out prev), out Msg result);
            Platform.Callback("RENRELIARequestMappingToAccountCB", "OnIdpIDMap", handle, result);
            Platform.Event("afterMappingToAccountListenerList", "OnAfterMappingToAccount");
        }

        public void renreliaMappingToAccountByTypeOverwrite(int mappingType, bool overwrite, int handle)
        {
            long prev;
            RENRELIAResultOf(Map(mappingType, overwrite, out prev), out Msg result);
            Platform.Callback("RENRELIAReMappingAndMemberNoCB", "OnIdpIDMap", handle, result.Int(prev));
            Platform.Event("afterMappingToAccountListenerList", "OnAfterMappingToAccount");
        }

        static void RENRELIAResultOf(int code, out Msg result)
        {
            result = new Msg().Result(code, code == 0 ? "" : code == 2 ? "Not logged in" : "The account is mapped to another member");
        }

        /// <summary>
        /// Maps the signed-in member to the provider's account on this device. When another member
        /// holds that account, overwrite moves it (prevMemberNo is that member), else code 1.
        /// </summary>
        int Map(int mappingType, bool overwrite, out long prevMemberNo)
        {
            prevMemberNo = 0;
            Platform.Event("sReceiveBeforeMappingToAccountListenerSet", "OnBeforeMappingToAccount");
            Member me = S.LoggedIn;
            if (me == null) return 2;
            int loginType = MappingLoginType(mappingType);
            string idp = "device-" + loginType;
            foreach (Member x in S.Members.Values)
                if (x != me && x.LoginType == loginType && x.IdpId == idp)
                {
                    if (!overwrite) return 1;
                    prevMemberNo = x.MemberNo;
                    x.IdpId = "";
                }
            me.LoginType = loginType;
            me.IdpId = idp;
            Platform.SendState();
            return 0;
        }

        static int MappingLoginType(int mappingType)
        {
            switch (mappingType)
            {
                case 0: return 12;  // DRAMETOR
                case 1: return 6;   // TOAST
                case 2: return 3;   // FACEBOOK
                case 4: return GOOGLE;
                case 5: return 9;   // NAVER
                case 7: return 13;  // PAYCO
                default: return 0;
            }
        }

        public void renreliaServerUtc(int handle)
        {
            Platform.Callback("RENRELIARequestServerUTCCB", "OnServerUTCReceive", handle, new Msg().Date(S.ServerNow).Result());
        }

        /// <summary>A guest gets a new member number; its data stays with the old one.</summary>
        public void renreliaChangeGuestMemberNo(int handle)
        {
            Member me = S.LoggedIn;
            if (me == null || me.LoginType != GUEST)
            {
                Platform.Callback("RENRELIARequestChangeGuestMemberNoCB", "OnChangeGuestMemberNo", handle, new Msg().Result(1, "Only a signed-in guest can change member no"));
                return;
            }
            Member fresh = S.NewMember(GUEST, me.Nickname);
            fresh.Ticket = Guid.NewGuid().ToString("N");
            S.LoggedIn = fresh;
            S.DeviceMemberNo = fresh.MemberNo;
            Platform.SendState();
            Platform.Callback("RENRELIARequestChangeGuestMemberNoCB", "OnChangeGuestMemberNo", handle, new Msg().Result());
        }

        public string renreliaGetOAuthAccessToken()
        {
            return S.LoggedIn == null || S.LoggedIn.LoginType == GUEST ? "" : "token-" + S.LoggedIn.IdpId + "-" + S.LoggedIn.Ticket.Substring(0, 8);
        }

        /// <summary>A short-term ticket, valid for the signed-in member only.</summary>
        public void renreliaLoadShortTermTicket(int handle)
        {
            Msg m = S.LoggedIn == null ? new Msg().Result(1, "Not logged in").Str("")
                : new Msg().Result().Str("st-" + S.LoggedIn.MemberNo + "-" + Guid.NewGuid().ToString("N").Substring(0, 12));
            Platform.Callback("Action", "Invoke", handle, m);
        }
    }

    public class RenreliaUnityServiceProperty
    {
        static State S { get { return Platform.S; } }

        public void renreliaLoadServiceProperties(int handle)
        {
            S.ServicePropertiesLoaded = true;
            Platform.Callback("RENRELIALoadServicePropertiesCB", "OnServicePropertiesLoad", handle, new Msg().Result());
        }

        public string renreliaLncGetWebURL(string webName) { return Lookup("webUrls", webName); }

        /// <summary>A server's host:port; GAMESVR is the game server on this machine.</summary>
        public string renreliaLncGetServerAddress(string serverName) { return Lookup("serverAddresses", serverName); }

        public int renreliaGetLaunchingState() { return S.LaunchingState; }

        public int renreliaLncGetMaxRankingSize() { return S.ServiceProperties.GetProperty("maxRankingSize").GetInt32(); }

        internal static string Lookup(string table, string key)
        {
            if (S.ServerAddressOverrides.TryGetValue(key, out string over)) return over;
            return S.ServiceProperties.GetProperty(table).TryGetProperty(key ?? "", out JsonElement v) ? v.GetString() : "";
        }
    }

    public partial class State
    {
        /// <summary>Addresses the host sets, such as the game server's port on this machine.</summary>
        public readonly System.Collections.Generic.Dictionary<string, string> ServerAddressOverrides = new System.Collections.Generic.Dictionary<string, string>();
    }

    public class RenreliaUnityActivity
    {
        /// <summary>Releases a native object handle the SDK was given.</summary>
        public void renreliaReleaseObject(int handle) { Platform.S.Release(handle); }
    }
}
