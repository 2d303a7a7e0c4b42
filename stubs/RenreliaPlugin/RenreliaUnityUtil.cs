// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityUtil (device
// and SIM information, cracked-device and cheat checks, the age and terms dialogs, the address book,
// user authentication, the web client for the platform's web pages, and the Bip/Nelo reports).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace RenreliaPlugin
{
    /// <summary>A report the game sent to the platform's statistics (Bip) or log (Nelo) collectors.</summary>
    public class BipReport
    {
        /// <summary>connectedInfo, inflowStep, gameMetaInfo, gameLogData, neloStabilityIndex or neloLog.</summary>
        public string Kind;
        /// <summary>The game's type or log type; for Nelo the level (DEBUG … FATAL).</summary>
        public string Type = "";
        public long MemberNo;
        public Dictionary<string, string> Data = new Dictionary<string, string>();
    }

    public partial class Member
    {
        /// <summary>The member let the game read the address book (the use-contacts agreement view).</summary>
        public bool ContactsAgreed;
        /// <summary>Identity checks passed on the provider's web page: "drametor", "toast".</summary>
        public readonly HashSet<string> UserAuthValid = new HashSet<string>();
    }

    public partial class State
    {
        static readonly JsonElement DeviceSeed = Platform.Seed("Device.json");

        public string DeviceCountry = DeviceSeed.GetProperty("device").GetProperty("country").GetString();
        public string DeviceCarrierName = DeviceSeed.GetProperty("device").GetProperty("carrierName").GetString();
        public string DeviceCarrierCode = DeviceSeed.GetProperty("device").GetProperty("carrierCode").GetString();
        /// <summary>The apps installed on the device; root and cheat tools are found among them.</summary>
        public readonly List<string> DevicePackages = DeviceSeed.GetProperty("device").GetProperty("packages").EnumerateArray().Select(e => e.GetString()).ToList();
        public readonly List<KeyValuePair<string, string>> DeviceContacts = DeviceSeed.GetProperty("device").GetProperty("contacts").EnumerateArray()
            .Select(e => new KeyValuePair<string, string>(e.GetProperty("name").GetString(), e.GetProperty("phoneNo").GetString())).ToList();
        /// <summary>The person at the device: the age and the answers they give in the platform's dialogs.</summary>
        public int UserAge = DeviceSeed.GetProperty("user").GetProperty("age").GetInt32();
        public bool UserParentsPermit = DeviceSeed.GetProperty("user").GetProperty("parentsPermit").GetBoolean();
        public bool UserAgrees = DeviceSeed.GetProperty("user").GetProperty("agrees").GetBoolean();
        /// <summary>Terms agreed on this device: "joga:memberNo", "toast:memberNo" (0 when not signed in).</summary>
        public readonly HashSet<string> TermsAgreed = new HashSet<string>();
        public readonly List<BipReport> BipReports = new List<BipReport>();

        public static string UtilSeed(string table, string key) { return DeviceSeed.GetProperty(table).GetProperty(key).GetString(); }
        public static bool UtilSeedHas(string table, string value) { return DeviceSeed.GetProperty(table).EnumerateArray().Any(e => e.GetString() == value); }
    }

    public class RenreliaUnityUtil
    {
        const int DRAMETOR = 12, TOAST = 6, ADULT_AGE = 19;
        static readonly string[] NeloLevels = { "DEBUG", "INFO", "WARN", "ERROR", "FATAL" };
        static readonly string[] WebCommands = { "memberinfo", "launchui", "closeui", "userauth" };
        static State S { get { return Platform.S; } }

        public string renreliaGetRenreliaSDKVersion() { return "2.39.0"; }

        public string renreliaGetSystemLanguageCode()
        {
            switch (UnityEngine.Application.systemLanguage)
            {
                case UnityEngine.SystemLanguage.Korean: return "ko";
                case UnityEngine.SystemLanguage.English: return "en";
                case UnityEngine.SystemLanguage.Japanese: return "ja";
                case UnityEngine.SystemLanguage.ChineseSimplified: case UnityEngine.SystemLanguage.ChineseTraditional: return "zh";
                default: return "";
            }
        }

        public string renreliaGetCountryCode() { return S.DeviceCountry; }
        public string renreliaGetCarrierName() { return S.DeviceCarrierName; }
        public string renreliaGetCarrierCode() { return S.DeviceCarrierCode; }
        public string renreliaGetUniqueDeviceId() { return UnityEngine.SystemInfo.deviceUniqueIdentifier; }

        public void renreliaCheckCrackedDevice(int handle)
        {
            bool cracked = S.DevicePackages.Any(p => State.UtilSeedHas("rootPackages", p));
            Platform.Callback("RENRELIACheckCrackedDeviceCB", "OnCrackedDeviceCheck", handle, new Msg().Bool(cracked).Result());
        }

        public void renreliaCheckCheating(int handle)
        {
            bool cheated = S.DevicePackages.Any(p => State.UtilSeedHas("cheatPackages", p));
            Platform.Callback("RENRELIACheckCheatingCB", "OnCheatingCheck", handle, new Msg().Bool(cheated).Result());
        }

        /// <summary>
        /// RENRELIAAgeRequirement: 3 when the member's identity check passed and they are adult, else
        /// the user's answer: 2 adult, 1 a kid whose parents permit, 0 a kid whose parents do not.
        /// </summary>
        public void renreliaAlertViewWithAgeRequirement(int handle)
        {
            bool adult = S.UserAge >= ADULT_AGE;
            int answer = adult && S.LoggedIn != null && S.LoggedIn.UserAuthValid.Count > 0 ? 3 : adult ? 2 : S.UserParentsPermit ? 1 : 0;
            Platform.Callback("RENRELIAAlertViewWithAgeRequirementCB", "OnCheckResult", handle, new Msg().Int(answer));
        }

        /// <summary>RENRELIAJogaResult: 2 already agreed (the view is skipped), else 0 agreed or 1 cancelled.</summary>
        public void renreliaJogaWebView(int handle)
        {
            int answer = Agree("joga") ? 2 : S.UserAgrees ? 0 : 1;
            if (S.UserAgrees) S.TermsAgreed.Add(TermsKey("joga"));
            Platform.Callback("RENRELIAJogaWebViewCB", "onResult", handle, new Msg().Int(answer));
        }

        public void renreliaAlertViewWithToastTerms(int handle)
        {
            bool agreed = Agree("toast") || S.UserAgrees;
            if (agreed) S.TermsAgreed.Add(TermsKey("toast"));
            Platform.Callback("RENRELIAAlertViewWithToastTermsCB", "onCheckResult", handle, new Msg().Bool(agreed));
        }

        static string TermsKey(string terms) { return terms + ":" + (S.LoggedIn == null ? 0 : S.LoggedIn.MemberNo); }
        static bool Agree(string terms) { return S.TermsAgreed.Contains(TermsKey(terms)); }

        /// <summary>The device's contacts, once the member agreed to their use.</summary>
        public void renreliaLoadAddressBookInfos(int handle)
        {
            Msg m;
            if (S.LoggedIn == null) m = new Msg().Int(0).Result(1, "Not logged in");
            else if (!S.LoggedIn.ContactsAgreed) m = new Msg().Int(0).Result(3, "The member has not agreed to the use of contacts");
            else m = new Msg().List(S.DeviceContacts, (x, c) => x.Data(("name", v => v.Str(c.Key)), ("phoneNo", v => v.Str(c.Value)))).Result();
            Platform.Callback("RENRELIAAddressBookInfoCB", "onReceive", handle, m);
        }

        /// <summary>Answers (result, the page to check on when not valid, valid) for a Drametor member.</summary>
        public void renreliaCheckDrametorUserAuthValid(int handle) { CheckUserAuth("drametor", DRAMETOR, renreliaDrametorUserAuthValidUrl(), handle); }

        public void renreliaCheckToastUserAuthValid(int handle) { CheckUserAuth("toast", TOAST, renreliaToastUserAuthValidUrl(0), handle); }

        static void CheckUserAuth(string provider, int loginType, string url, int handle)
        {
            Member me = S.LoggedIn;
            Msg m;
            if (me == null) m = new Msg().Result(1, "Not logged in").Str("").Bool(false);
            else if (me.LoginType != loginType) m = new Msg().Result(3, "Not a " + provider + " member").Str("").Bool(false);
            else
            {
                bool valid = me.UserAuthValid.Contains(provider);
                m = new Msg().Result().Str(valid ? "" : url).Bool(valid);
            }
            Platform.Callback("Action", "Invoke", handle, m);
        }

        public string renreliaDrametorUserAuthValidUrl() { return AuthUrl("drametor"); }

        /// <summary>certType 0 re-authentication, 1 payment; "" for another type or when not signed in.</summary>
        public string renreliaToastUserAuthValidUrl(int certType)
        {
            return certType == 0 ? AuthUrl("toastReauth") : certType == 1 ? AuthUrl("toastPayment") : "";
        }

        static string AuthUrl(string key)
        {
            return S.LoggedIn == null ? "" : State.UtilSeed("userAuthUrls", key) + "?gameNo=" + S.GameNo + "&memberNo=" + S.LoggedIn.MemberNo;
        }

        // The web client: the platform's web pages call the game with renrelia://command?args&callback=fn,
        // and the answer is the javascript that calls fn back in the page.

        public bool renreliaIsSupportedUri(string url) { return Parse(url, out _, out _); }

        public void renreliaProcessWebClient(string url, int handle)
        {
            Msg m;
            if (!Parse(url, out string command, out Dictionary<string, string> args)) m = new Msg().Str("").Result(3, "Unsupported URI " + url);
            else
            {
                string fn = args.TryGetValue("callback", out string f) && f != "" ? f : "renrelia.onResult";
                string answer = Run(command, args, out int code);
                m = code != 0 ? new Msg().Str("").Result(code, answer) : new Msg().Str(fn + "(" + answer + ");").Result();
            }
            Platform.Callback("RENRELIAWebClientCB", "OnResult", handle, m);
        }

        static string Run(string command, Dictionary<string, string> args, out int code)
        {
            code = 0;
            Member me = S.LoggedIn;
            switch (command)
            {
                case "launchui":
                    RenreliaUnityUi ui = new RenreliaUnityUi();
                    int uri = ui.renreliaGetUiUri(args.TryGetValue("action", out string action) ? action : "");
                    foreach (KeyValuePair<string, string> a in args)
                        if (a.Key != "action" && a.Key != "callback") ui.renreliaUiSetUriParameter(uri, a.Key, a.Value);
                    bool shown = ui.renreliaUilaunch(uri);
                    S.Release(uri);
                    return shown ? "true" : "false";
                case "closeui":
                    new RenreliaUnityUi().renreliaUiCloseAllView();
                    return "true";
            }
            if (me == null)
            {
                code = 1;
                return "Not logged in";
            }
            if (command == "memberinfo")
                return JsonSerializer.Serialize(new Dictionary<string, object> { { "memberNo", me.MemberNo }, { "nickname", me.Nickname }, { "gameNo", S.GameNo } });
            // userauth: the provider's identity check page finished for this member.
            string type = args.TryGetValue("type", out string t) ? t : "";
            if ((type == "drametor" && me.LoginType == DRAMETOR) || (type == "toast" && me.LoginType == TOAST))
            {
                me.UserAuthValid.Add(type);
                return "true";
            }
            code = 3;
            return "No " + type + " identity for this member";
        }

        static bool Parse(string url, out string command, out Dictionary<string, string> args)
        {
            command = null;
            args = new Dictionary<string, string>();
            if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || uri.Scheme != "renrelia") return false;
            command = uri.Host;
            foreach (string pair in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                args[Uri.UnescapeDataString(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1));
            }
            return WebCommands.Contains(command);
        }

        // Bip (statistics) and Nelo (log) reports, kept in order in S.BipReports.

        public void renreliaReportConnectedInfo(int handle)
        {
            Msg result = new Msg().Result(1, "Not logged in");
            if (S.LoggedIn != null)
            {
                Report("connectedInfo", "", ("gameNo", S.GameNo.ToString()), ("gameVersion", S.GameVersion), ("deviceId", renreliaGetUniqueDeviceId()),
                    ("language", renreliaGetSystemLanguageCode()), ("country", S.DeviceCountry), ("carrier", S.DeviceCarrierCode));
                result = new Msg().Result();
            }
            Platform.Callback("RENRELIAReportConnectedInfoCB", "OnConnectedInfoReport", handle, result);
        }

        /// <summary>A step of the player's way in (from before sign-in on); steps count from 1.</summary>
        public void renreliaReportInflowStep(int step, int handle)
        {
            Msg result = new Msg().Result(3, "Invalid inflow step " + step);
            if (step >= 1)
            {
                Report("inflowStep", "", ("step", step.ToString()));
                result = new Msg().Result();
            }
            Platform.Callback("RENRELIAReportInflowStepCB", "OnInflowStepReport", handle, result);
        }

        public void renreliaReportGameMetaInfo(string type, string[] keys, string[] values, int handle)
        {
            Msg result;
            if (S.LoggedIn == null) result = new Msg().Result(1, "Not logged in");
            else if (string.IsNullOrEmpty(type) || keys.Length != values.Length) result = new Msg().Result(3, "Invalid meta info");
            else
            {
                Report("gameMetaInfo", type, keys.Select((k, i) => (k, values[i])).ToArray());
                result = new Msg().Result();
            }
            Platform.Callback("RENRELIAReportGameMetaInfoCB", "OnGameMetaInfoReport", handle, result);
        }

        /// <summary>Game logs have no answer: an invalid one is dropped.</summary>
        public void renreliaReportGameLogData(string type, string[] keys, string[] values)
        {
            if (!string.IsNullOrEmpty(type) && keys.Length == values.Length) Report("gameLogData", type, keys.Select((k, i) => (k, values[i])).ToArray());
        }

        public void renreliaReportNeloStabilityIndex(int neloLogLevel, string stabilityCode, string errorCode)
        {
            Nelo("neloStabilityIndex", neloLogLevel, ("stabilityCode", stabilityCode), ("errorCode", errorCode));
        }

        public void renreliaReportNeloLogMessage(int neloLogLevel, string message)
        {
            Nelo("neloLog", neloLogLevel, ("message", message));
        }

        public void renreliaReportNeloLog(int neloLogLevel, string stabilityCode, string message, string errorCode, string location)
        {
            Nelo("neloLog", neloLogLevel, ("stabilityCode", stabilityCode), ("message", message), ("errorCode", errorCode), ("location", location));
        }

        static void Nelo(string kind, int level, params (string, string)[] data)
        {
            if (level >= 0 && level < NeloLevels.Length) Report(kind, NeloLevels[level], data);
        }

        static void Report(string kind, string type, params (string key, string value)[] data)
        {
            BipReport r = new BipReport { Kind = kind, Type = type, MemberNo = S.LoggedIn == null ? 0 : S.LoggedIn.MemberNo };
            foreach ((string key, string value) in data) r.Data[key] = value ?? "";
            S.BipReports.Add(r);
        }
    }
}
