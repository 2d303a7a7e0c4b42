/*
 * Asks the Android utility plugin "RenreliaUnityUtil" whether a URL is supported, and hands URLs
 * to it for processing. Processing reports back through a callback whose method takes a string and
 * a RENRELIAResult.
 */
using System;
using EVDANO.Renrelia;
using UnityEngine;

public class RENRELIAWebClient
{
    public static bool IsSupportedURI(string url)
    {
        // This check returns the plugin's bool directly; Process returns nothing and relies on the
        // registered callback handle instead.
        return renreliaIsSupportedUri(url);
    }

    public static void Process(string url, RENRELIAWebClientCB callback)
    {
        RENRELIALog.Debug("Process");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaProcessWebClient(url, handle);
    }

    public interface RENRELIAWebClientCB
    {
        void OnResult(String javaScript, RENRELIAResult result);
    }

#region Native methods

    private static bool renreliaIsSupportedUri(string url)
    {
        using (RENRELIAAndroidManager pluginUtil = new RENRELIAAndroidManager("RenreliaUnityUtil"))
        {
            return (bool)pluginUtil.CallStatic<bool>("renreliaIsSupportedUri", url);
        }
    }

    static void renreliaProcessWebClient(string url, int handle)
    {
        using (RENRELIAAndroidManager pluginUtil = new RENRELIAAndroidManager("RenreliaUnityUtil"))
        {
            pluginUtil.CallStatic("renreliaProcessWebClient", url, handle);
        }
    }
#endregion
}
