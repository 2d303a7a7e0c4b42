// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityTwitter (the
// deprecated Twitter link: the device's Twitter account, its posts and its friends).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace RenreliaPlugin
{
    public class TwitterAccount
    {
        public long Id;
        public string Name, ImageUrl;
        public List<long> Friends;
    }

    /// <summary>A post: its text, the image file it carried ("" for none), and whether the user wrote it in the compose view.</summary>
    public class TwitterPost
    {
        public long AccountId;
        public string Message, ImagePath;
        public bool ByUI;
    }

    public partial class State
    {
        static readonly JsonElement TwitterSeed = Platform.Seed("Twitter.json");

        public readonly Dictionary<long, TwitterAccount> TwitterAccounts = TwitterSeed.GetProperty("accounts").EnumerateArray().Select(e => new TwitterAccount
        {
            Id = e.GetProperty("id").GetInt64(), Name = e.GetProperty("name").GetString(), ImageUrl = e.GetProperty("imageUrl").GetString(),
            Friends = e.GetProperty("friends").EnumerateArray().Select(f => f.GetInt64()).ToList()
        }).ToDictionary(a => a.Id);
        /// <summary>The account set up on the device, and the one signed in to the game (0 for none).</summary>
        public long TwitterDeviceAccount = TwitterSeed.GetProperty("deviceAccount").GetInt64();
        public long TwitterSignedIn;
        public readonly List<TwitterPost> TwitterPosts = new List<TwitterPost>();
    }

    public class RenreliaUnityTwitter
    {
        const int MaxLength = 140;
        const string ScreenShot = "twitterScreenShot.png";
        static State S { get { return Platform.S; } }

        static Msg NotSignedIn() { return new Msg().Result(1, "Not signed in to Twitter"); }

        public void renreliaTwitterLogin(bool force, int handle)
        {
            if (force || S.TwitterSignedIn == 0) S.TwitterSignedIn = S.TwitterDeviceAccount;
            Platform.Callback("RENRELIATwitterLoginCB", "OnLogin", handle, S.TwitterSignedIn == 0 ? new Msg().Result(1, "No Twitter account on the device") : new Msg().Result());
        }

        public void renreliaTwitterLogout(int handle)
        {
            Msg result = S.TwitterSignedIn == 0 ? NotSignedIn() : new Msg().Result();
            S.TwitterSignedIn = 0;
            Platform.Callback("RENRELIATwitterLogoutCB", "OnLogout", handle, result);
        }

        public void renreliaTwitterVerifyAuthentication(int handle)
        {
            Platform.Callback("RENRELIATwitterVerifyAuthenticationCB", "OnAuthenticationVerify", handle, S.TwitterSignedIn == 0 ? NotSignedIn() : new Msg().Result());
        }

        public void renreliaTwitterFeed(bool doAuthentication, string message, int handle)
        {
            Post("RENRELIATwitterFeedCB", doAuthentication, message, "", false, handle);
        }

        /// <summary>The screenshot the SDK asked the engine for, in the app's data folder.</summary>
        public void renreliaTwitterFeedScreenShot(bool doAuthentication, string message, int handle)
        {
            Post("RENRELIATwitterFeedScreenShotCB", doAuthentication, message, ScreenShotPath, false, handle);
        }

        // The SDK registers a RENRELIATwitterFeedScreenShotCB for the image feeds too.
        public void renreliaTwitterFeedImagePath(bool doAuthentication, string message, string imagePath, int handle)
        {
            Post("RENRELIATwitterFeedScreenShotCB", doAuthentication, message, imagePath ?? "", false, handle);
        }

        public void renreliaTwitterFeedByUI(bool doAuthentication, string message, int handle)
        {
            Post("RENRELIATwitterFeedByUICB", doAuthentication, message, "", true, handle);
        }

        public void renreliaTwitterFeedScreenShotByUI(bool doAuthentication, string message, int handle)
        {
            Post("RENRELIATwitterFeedScreenShotByUICB", doAuthentication, message, ScreenShotPath, true, handle);
        }

        public void renreliaTwitterFeedImagePathByUI(bool doAuthentication, string message, string imagePath, int handle)
        {
            Post("RENRELIATwitterFeedScreenShotByUICB", doAuthentication, message, imagePath ?? "", true, handle);
        }

        static string ScreenShotPath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, ScreenShot); } }

        /// <summary>
        /// Posts as the signed-in account (signing in first when asked to). Fails with no account,
        /// a text too long or empty with no image, or an image file that is not there.
        /// </summary>
        static void Post(string cb, bool doAuthentication, string message, string imagePath, bool byUI, int handle)
        {
            if (doAuthentication && S.TwitterSignedIn == 0) S.TwitterSignedIn = S.TwitterDeviceAccount;
            message = message ?? "";
            Msg result;
            if (S.TwitterSignedIn == 0) result = NotSignedIn();
            else if (message.Length > MaxLength || (message == "" && imagePath == "")) result = new Msg().Result(3, "Invalid message");
            else if (imagePath != "" && !File.Exists(imagePath)) result = new Msg().Result(3, "No image at " + imagePath);
            else
            {
                S.TwitterPosts.Add(new TwitterPost { AccountId = S.TwitterSignedIn, Message = message, ImagePath = imagePath, ByUI = byUI });
                result = new Msg().Result();
            }
            Platform.Callback(cb, "OnFeed", handle, result);
        }

        static TwitterAccount Find(string idCode)
        {
            return long.TryParse(idCode, out long id) && S.TwitterAccounts.TryGetValue(id, out TwitterAccount a) ? a : null;
        }

        public void renreliaLoadTwitterUserName(string idCode, int handle)
        {
            TwitterAccount a = Find(idCode);
            Msg m = S.TwitterSignedIn == 0 ? new Msg().Str("").Result(1, "Not signed in to Twitter")
                : a == null ? new Msg().Str("").Result(4, "Unknown Twitter user " + idCode) : new Msg().Str(a.Name).Result();
            Platform.Callback("RENRELIATwitterRequestUserNameCB", "OnUserNameReceive", handle, m);
        }

        public void renreliaLoadTwitterFriendList(string idCode, int handle)
        {
            TwitterAccount a = Find(idCode);
            Msg m = S.TwitterSignedIn == 0 ? new Msg().Int(0).Result(1, "Not signed in to Twitter")
                : a == null ? new Msg().Int(0).Result(4, "Unknown Twitter user " + idCode) : new Msg().Longs(a.Friends).Result();
            Platform.Callback("RENRELIATwitterRequestFriendListCB", "OnFriendListReceive", handle, m);
        }

        /// <summary>The known accounts among the ids, in their order; unknown ids are left out.</summary>
        public void renreliaLoadTwitterFriendInfos(long[] idCodes, int count, int handle)
        {
            List<TwitterAccount> found = idCodes.Take(count).Where(id => S.TwitterAccounts.ContainsKey(id)).Select(id => S.TwitterAccounts[id]).ToList();
            Msg m = S.TwitterSignedIn == 0 ? new Msg().Int(0).Int(0).Int(0).Result(1, "Not signed in to Twitter")
                : new Msg().Longs(found.Select(a => a.Id).ToList()).Strs(found.Select(a => a.Name).ToList()).Strs(found.Select(a => a.ImageUrl).ToList()).Result();
            Platform.Callback("RENRELIATwitterRequestFriendInfosCB", "OnFriendInfosReceive", handle, m);
        }
    }
}
