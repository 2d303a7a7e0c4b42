/*
 * Turns Twitter actions into static calls on an Android plugin class: login, logout, an
 * authentication check, posting text, screenshots or images, and loading a user name or friend
 * data. Each public method logs a debug line and registers its callback object with
 * RENRELIACallbackHandler. It then passes the returned int handle, with its arguments, to a
 * private helper in the native region. Those helpers create a RENRELIAAndroidManager for the
 * plugin class, call one static method by name, and dispose the manager. No public method returns
 * a result; each callback interface declares the method that receives one.
 */
using System;
using System.Collections.Generic;
using EVDANO.Renrelia;
using UnityEngine;

/// <summary>
/// Static bridge to the native Twitter plugin class "RenreliaUnityTwitter". Each public call registers
/// its callback and passes only the returned int handle to the native side, which uses it to route
/// the result back to that callback.
/// </summary>
public class RENRELIATwitter
{
    // method is deprecated.
    [Obsolete("Login() is deprecated.", false)]
    public static void Login(bool force, RENRELIATwitterLoginCB callback)
    {
        // RENRELIALog.Debug prints only when RENRELIALog.LogLevel is DEBUG, so these trace lines
        // are silent at other levels.
        RENRELIALog.Debug("Twitter login");

        // The callback is registered first, so the handle the plugin receives already refers to
        // it.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // force goes to the plugin unchanged, ahead of the handle.
        renreliaTwitterLogin(force, handle);
    }

    /// <summary>
    /// Login's callback type; like the other interfaces here, it has one method and the caller
    /// implements it.
    /// </summary>
    public interface RENRELIATwitterLoginCB
    {
        void OnLogin(RENRELIAResult result);
    }


    // method is deprecated.
    [Obsolete("Logout() is deprecated.", false)]
    public static void Logout(RENRELIATwitterLogoutCB callback)
    {
        RENRELIALog.Debug("Twitter logout");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaTwitterLogout(handle);
    }

    public interface RENRELIATwitterLogoutCB
    {
        void OnLogout(RENRELIAResult result);
    }

    // method is deprecated.
    [Obsolete("VerifyAuthentication() is deprecated.", false)]
    public static void VerifyAuthentication(RENRELIATwitterVerifyAuthenticationCB callback)
    {
        RENRELIALog.Debug("Verify twitter authentication");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaTwitterVerifyAuthentication(handle);
    }

    public interface RENRELIATwitterVerifyAuthenticationCB
    {
        void OnAuthenticationVerify(RENRELIAResult result);
    }

    // method is deprecated.
    [Obsolete("Feed() is deprecated.", false)]
    public static void Feed(bool doAuthentication, string message, RENRELIATwitterFeedCB callback)
    {
        RENRELIALog.Debug("Twitter feed");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // doAuthentication and message are forwarded unchanged, in that order, ahead of the
        // handle.
        renreliaTwitterFeed(doAuthentication, message, handle);
    }

    public interface RENRELIATwitterFeedCB
    {
        void OnFeed(RENRELIAResult result);
    }


    // method is deprecated.
    [Obsolete("FeedScreenShot() is deprecated.", false)]
    public static void FeedScreenShot(bool doAuthentication, string message, RENRELIATwitterFeedScreenShotCB callback)
    {
        // Unity writes this file at the end of the current frame, after the native call below has
        // been made; the file name is not passed to the plugin.
        UnityEngine.Application.CaptureScreenshot("twitterScreenShot.png");

        RENRELIALog.Debug("Twitter feed screenshot");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaTwitterFeedScreenShot(doAuthentication, message, handle);
    }

    public interface RENRELIATwitterFeedScreenShotCB
    {
        void OnFeed(RENRELIAResult result);
    }


    // method is deprecated.
    [Obsolete("FeedImage() is deprecated.", false)]
    public static void FeedImage(bool doAuthentication, string message, string imagePath, RENRELIATwitterFeedScreenShotCB callback)
    {
        RENRELIALog.Debug("Twitter feed image");

        // The callback is declared as RENRELIATwitterFeedScreenShotCB, so that is the interface
        // callers of FeedImage implement.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // Unlike FeedScreenShot, nothing is captured here; imagePath goes to the plugin as given.
        renreliaTwitterFeedImagePath(doAuthentication, message, imagePath, handle);
    }

    public interface RENRELIATwitterFeedImageCB
    {
        void OnFeed(RENRELIAResult result);
    }


    // method is deprecated.
    [Obsolete("FeedByUI() is deprecated.", false)]
    public static void FeedByUI(bool doAuthentication, string message, RENRELIATwitterFeedByUICB callback)
    {
        RENRELIALog.Debug("Twitter feed by UI");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaTwitterFeedByUI(doAuthentication, message, handle);
    }

    public interface RENRELIATwitterFeedByUICB
    {
        void OnFeed(RENRELIAResult result);
    }


    // method is deprecated.
    [Obsolete("FeedScreenShotByUI() is deprecated.", false)]
    public static void FeedScreenShotByUI(bool doAuthentication, string message, RENRELIATwitterFeedScreenShotByUICB callback)
    {
        // Same file name as FeedScreenShot, so each capture replaces the file left by the previous
        // one.
        UnityEngine.Application.CaptureScreenshot("twitterScreenShot.png");

        RENRELIALog.Debug("Twitter feed screenshot by UI");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaTwitterFeedScreenShotByUI(doAuthentication, message, handle);
    }

    public interface RENRELIATwitterFeedScreenShotByUICB
    {
        void OnFeed(RENRELIAResult result);
    }


    // method is deprecated.
    [Obsolete("FeedImageByUI() is deprecated.", false)]
    public static void FeedImageByUI(bool doAuthentication, string message, string imagePath, RENRELIATwitterFeedScreenShotByUICB callback)
    {
        RENRELIALog.Debug("Twitter feed image by UI");

        // Declared with RENRELIATwitterFeedScreenShotByUICB, the same callback type
        // FeedScreenShotByUI takes.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaTwitterFeedImagePathByUI(doAuthentication, message, imagePath, handle);
    }

    public interface RENRELIATwitterFeedImageByUICB
    {
        void OnFeed(RENRELIAResult result);
    }

    // method is deprecated.
    [Obsolete("RequestUserName() is deprecated.", false)]
    public static void RequestUserName(string idCode, RENRELIATwitterRequestUserNameCB callback)
    {
        RENRELIALog.Debug("Request twitter user name");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadTwitterUserName(idCode, handle);
    }

    public interface RENRELIATwitterRequestUserNameCB
    {
        void OnUserNameReceive(string name, RENRELIAResult result);
    }

    // method is deprecated.
    [Obsolete("RequestFriendList() is deprecated.", false)]
    public static void RequestFriendList(string idCode, RENRELIATwitterRequestFriendListCB callback)
    {
        RENRELIALog.Debug("Request twitter friend list");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadTwitterFriendList(idCode, handle);
    }

    public interface RENRELIATwitterRequestFriendListCB
    {
        /// <summary>
        /// Friend ids arrive as a List&lt;long&gt;, the same type RequestFriendInfos accepts, so
        /// one can feed the other.
        /// </summary>
        void OnFriendListReceive(List<long> friendIds, RENRELIAResult result);
    }

    // method is deprecated.
    [Obsolete("RequestFriendInfos() is deprecated.", false)]
    public static void RequestFriendInfos(List<long> idCodes, RENRELIATwitterRequestFriendInfosCB callback)
    {
        RENRELIALog.Debug("Request twitter friend infos");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        // Copies the list into an array in enumeration order, since the plugin method takes a
        // long[] plus a separate count. An empty list sends an empty array with count 0; a null
        // list throws at idCodes.Count.
        long[] idCodeArray = new long[idCodes.Count];
        int i = 0;
        foreach (long idCode in idCodes)
        {
            idCodeArray[i] = idCode;
            ++i;
        }
        // The count sent is always idCodeArray.Length, which equals idCodes.Count.
        renreliaLoadTwitterFriendInfos(idCodeArray, idCodeArray.Length, handle);
    }

    public interface RENRELIATwitterRequestFriendInfosCB
    {
        void OnFriendInfosReceive(List<long> idArray, List<string> nameArray, List<string> imageUrlArray, RENRELIAResult result);
    }

#region Native methods
    static void renreliaTwitterLogin(bool force, int handle)
    {
        // Each helper builds a new RENRELIAAndroidManager for "RenreliaUnityTwitter" and disposes
        // it when the using block ends, so no wrapper is kept between calls.
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            // The string names the plugin's static method; the arguments follow in this order and
            // must match its parameters.
            pluginClass.CallStatic("renreliaTwitterLogin", force, handle);
        }
    }

    static void renreliaTwitterLogout(int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaTwitterLogout", handle);
        }
    }

    static void renreliaTwitterVerifyAuthentication(int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaTwitterVerifyAuthentication", handle);
        }
    }

    static void renreliaTwitterFeed(bool doAuthentication, string message, int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaTwitterFeed", doAuthentication, message, handle);
        }
    }

    static void renreliaTwitterFeedScreenShot(bool doAuthentication, string message, int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaTwitterFeedScreenShot", doAuthentication, message, handle);
        }
    }

    static void renreliaTwitterFeedImagePath(bool doAuthentication, string message, string imagePath, int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaTwitterFeedImagePath", doAuthentication, message, imagePath, handle);
        }
    }

    static void renreliaTwitterFeedByUI(bool doAuthentication, string message, int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaTwitterFeedByUI", doAuthentication, message, handle);
        }
    }

    static void renreliaTwitterFeedScreenShotByUI(bool doAuthentication, string message, int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaTwitterFeedScreenShotByUI", doAuthentication, message, handle);
        }
    }

    static void renreliaTwitterFeedImagePathByUI(bool doAuthentication, string message, string imagePath, int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaTwitterFeedImagePathByUI", doAuthentication, message, imagePath, handle);
        }
    }

    static void renreliaLoadTwitterUserName(string idCode, int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaLoadTwitterUserName", idCode, handle);
        }
    }

    // method is deprecated.
    static void renreliaLoadTwitterFriendList(string idCode, int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            pluginClass.CallStatic("renreliaLoadTwitterFriendList", idCode, handle);
        }
    }

    static void renreliaLoadTwitterFriendInfos(long[] idCodes, int count, int handle)
    {
        using (RENRELIAAndroidManager pluginClass = new RENRELIAAndroidManager("RenreliaUnityTwitter"))
        {
            // The array and its count go as two separate arguments, ahead of the handle.
            pluginClass.CallStatic("renreliaLoadTwitterFriendInfos", idCodes, count, handle);
        }
    }
    #endregion
}
