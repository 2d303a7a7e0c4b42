// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityConfiguration.
using System.Collections.Generic;
using System.Text.Json;

namespace RenreliaPlugin
{
    public partial class State
    {
        /// <summary>Configuration values by name, seeded from Settings.json.</summary>
        public readonly Dictionary<string, string> Config = SeedConfig();

        static Dictionary<string, string> SeedConfig()
        {
            Dictionary<string, string> config = new Dictionary<string, string>();
            foreach (JsonProperty p in Platform.Seed("Settings.json").GetProperty("configuration").EnumerateObject())
                config[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            return config;
        }

        public string Conf(string key) { return Config.TryGetValue(key, out string v) ? v : null; }
    }

    public class RenreliaUnityConfiguration
    {
        static State S { get { return Platform.S; } }

        static bool Flag(string key) { return S.Conf(key) == "true"; }
        static void Set(string key, object value) { S.Config[key] = value is bool b ? (b ? "true" : "false") : value.ToString(); }

        public bool renreliaIsEnforcedDeviceLogin() { return Flag("enforcedDeviceLogin"); }
        public bool renreliaIsRealLaunchingZone() { return (S.Conf("launchingZone") ?? "").StartsWith("REAL-"); }
        public long renreliaGetHeartBeatTimeInterval() { return long.Parse(S.Conf("heartBeatTimeInterval")); }
        public string renreliaGetConfigurationItem(string key) { return S.Conf(key); }
        public string renreliaGetLaunchingZone() { return S.Conf("launchingZone"); }
        public string renreliaGetAddressLaunching() { return S.Conf("addressLaunching"); }
        public long renreliaGetLncRefreshTimeInterval() { return long.Parse(S.Conf("lncRefreshTimeInterval")); }
        public string renreliaGetDebugLevel() { return S.Conf("debugLevel"); }
        public string renreliaGetLocale() { return S.Conf("locale"); }
        public string renreliaGetMarketCode() { return S.Conf("marketCode"); }
        public long renreliaGetTimeoutTcp() { return long.Parse(S.Conf("timeoutTcp")); }
        public long renreliaGetTimeoutHttp() { return long.Parse(S.Conf("timeoutHttp")); }
        public bool renreliaIsShowUiWelcomeMessage() { return Flag("showUiWelcomeMessage"); }
        public bool renreliaIsShowUiVersionCheck() { return Flag("showUiVersionCheck"); }
        public bool renreliaIsShowUiMaintenance() { return Flag("showUiMaintenance"); }
        public bool renreliaIsUsePush() { return Flag("usePush"); }
        public bool renreliaIsResendFailedData() { return Flag("resendFailedData"); }
        public bool renreliaIsWebviewHardwareAccelerate() { return Flag("webviewHardwareAccelerate"); }

        public void renreliaSetEnforcedDeviceLogin(bool value) { Set("enforcedDeviceLogin", value); }
        public void renreliaSetHeartBeatTimeInterval(long value) { Set("heartBeatTimeInterval", value); }
        public void renreliaSetConfigurationItem(string key, string value) { S.Config[key] = value; }
        public void renreliaSetLaunchingZone(string value) { Set("launchingZone", value); }
        public void renreliaSetAddressLaunching(string value) { Set("addressLaunching", value); }
        public void renreliaSetLncRefreshTimeInterval(long value) { Set("lncRefreshTimeInterval", value); }
        public void renreliaSetDebugLevel(string value) { Set("debugLevel", value); }
        public void renreliaSetLocale(string value) { Set("locale", value); }
        public void renreliaSetMarketCode(string value) { Set("marketCode", value); }
        public void renreliaSetStoreId(string value) { Set("storeId", value); }
        public void renreliaSetTimeoutTcp(long value) { Set("timeoutTcp", value); }
        public void renreliaSetTimeoutHttp(long value) { Set("timeoutHttp", value); }
        public void renreliaSetUiWelcomeMessage(bool value) { Set("showUiWelcomeMessage", value); }
        public void renreliaSetShowUiVersionCheck(bool value) { Set("showUiVersionCheck", value); }
        public void renreliaSetShowUiMaintenance(bool value) { Set("showUiMaintenance", value); }
        public void renreliaSetUsePush(bool value) { Set("usePush", value); }
        public void renreliaSetResendFailedData(bool value) { Set("resendFailedData", value); }
        public void renreliaSetWebviewHardwareAccelerate(bool value) { Set("webviewHardwareAccelerate", value); }
    }
}
