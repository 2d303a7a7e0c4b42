/*
 * Read-only view of one friend profile held natively and identified by an int; LoadFriends
 * delivers these in a list. Each getter asks the Android "RenreliaUnitySocial" class for one
 * string by that number, and Dispose frees both the native object and the wrapper.
 */
using EVDANO.Renrelia;

public class SocialFriendProfile : System.IDisposable
{
    /// <summary>
    /// Native object number, used as the lookup key for every getter and released in Dispose.
    /// </summary>
    int socialFriendProfileNum;

    private RENRELIAAndroidManager androidClass;

    public SocialFriendProfile(int socialFriendProfileNum)
    {
        this.socialFriendProfileNum = socialFriendProfileNum;

        // One wrapper kept for the object's lifetime and released in Dispose, unlike the per-call
        // wrappers in RENRELIASocial.
        androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial");
    }

    /// <summary>
    /// Call after the last getter, because every getter goes through androidClass.
    /// </summary>
    public void Dispose()
    {
        NativePluginManager.ReleaseObject(socialFriendProfileNum);
        androidClass.Dispose();
    }

    /// <summary>
    /// The ID, nickname and photo URL getters share one path: a Java call keyed by the profile
    /// number, then Util.GetSystemString on the result.
    /// </summary>
    public string GetSocialId()
    {
        return Util.GetSystemString(renreliaGetSocialId(socialFriendProfileNum));
    }

    public string GetSocialNickname()
    {
        return Util.GetSystemString(renreliaGetSocialNickname(socialFriendProfileNum));
    }

    public string GetSocialPhotoUrl()
    {
        return Util.GetSystemString(renreliaGetSocialPhotoUrl(socialFriendProfileNum));
    }

    /*
     * Private method
     */

    private string renreliaGetSocialId(int socialFriendProfileNum)
    {
        return androidClass.CallStatic<string>("renreliaGetSocialId", socialFriendProfileNum);
    }

    private string renreliaGetSocialNickname(int socialFriendProfileNum)
    {
        return androidClass.CallStatic<string>("renreliaGetSocialNickname", socialFriendProfileNum);
    }

    private string renreliaGetSocialPhotoUrl(int socialFriendProfileNum)
    {
        return androidClass.CallStatic<string>("renreliaGetSocialPhotoUrl", socialFriendProfileNum);
    }
}
