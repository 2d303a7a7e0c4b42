/*
 * A C# handle for a native UI URI identified by an int. It reads and writes the action and string
 * parameters through the Android "RenreliaUnityUi" class, and its nested classes hold the action,
 * parameter-key and value strings. Dispose releases both the native object and the wrapper that
 * every accessor uses, so it must come after the last Get or Set call.
 */
using EVDANO.Renrelia;

/// <summary>
/// Handle to a native UI URI. uiUriNum is public because RENRELIAUiLauncher.Launch reads it directly.
/// </summary>
public class RENRELIAUiUri : System.IDisposable
{
    public int uiUriNum;
    /// <summary>
    /// One wrapper is created per instance and reused by all four private accessors, unlike
    /// RENRELIAUiFactory and RENRELIAUiLauncher, which open a new wrapper for each call.
    /// </summary>
    private RENRELIAAndroidManager androidClass;

    /// <summary>
    /// Any int is accepted, including -1, since GetCurrentView builds instances without checking.
    /// </summary>
    public RENRELIAUiUri(int uiUriNum)
    {
        this.uiUriNum = uiUriNum;
        androidClass = new RENRELIAAndroidManager("RenreliaUnityUi");
    }

    /// <summary>
    /// The native object is released first, then the Java wrapper; after this the private accessors
    /// would call through a disposed wrapper.
    /// </summary>
    public void Dispose()
    {
        NativePluginManager.ReleaseObject(uiUriNum);
        androidClass.Dispose();
    }

    /// <summary>
    /// The Java string passes through Util.GetSystemString before it is returned.
    /// </summary>
    public string GetAction()
    {
        return Util.GetSystemString(renreliaUiUriAction(uiUriNum));
    }

    /// <summary>
    /// Lets a caller check for a key before calling GetParameter.
    /// </summary>
    public bool ContainsParameter(string key)
    {
        return renreliaUiContainUriParameter(uiUriNum, key);
    }

    public string GetParameter(string key)
    {
        return Util.GetSystemString(renreliaUiGetUriParameter(uiUriNum, key));
    }

    /// <summary>
    /// Keys come from RENRELIAUiUriParameterKey and values are strings; booleans and orientation use
    /// RENRELIAUiUriParameterValue.
    /// </summary>
    public void SetParameter(string key, string val)
    {
        // Values are always strings, so a flag is written as, for example,
        // SetParameter(RENRELIAUiUriParameterKey.TOPBAR_SHOW, RENRELIAUiUriParameterValue.FALSE).
        renreliaUiSetUriParameter(uiUriNum, key, val);
    }

    /*
     * Private method
     */
    private string renreliaUiUriAction(int uiUriNum)
    {
        // This uri's own uiUriNum is what callers pass in, so the parameter only names the object
        // to ask about.
        return androidClass.CallStatic<string>("renreliaUiUriAction", uiUriNum);
    }

    private bool renreliaUiContainUriParameter(int uiUriNum, string key)
    {
        return androidClass.CallStatic<bool>("renreliaUiContainUriParameter", uiUriNum, key);
    }

    private string renreliaUiGetUriParameter(int uiUriNum, string key)
    {
        return androidClass.CallStatic<string>("renreliaUiGetUriParameter", uiUriNum, key);
    }

    private void renreliaUiSetUriParameter(int uiUriNum, string key, string val)
    {
        // Nothing is returned, so a write that Java rejects is not reported here.
        androidClass.CallStatic("renreliaUiSetUriParameter", uiUriNum, key, val);
    }

    /// <summary>
    /// Action strings passed to RENRELIAUiFactory.GetUiUri; they must match the native names exactly.
    /// </summary>
    public class RENRELIAUiUriAction
    {
        /// <summary>
        /// The names are dotted paths that group screens by area, such as profile, ranking and
        /// supports.
        /// </summary>
        public const string PROFILE_MYPROFILE = "profile.myprofile";
        public const string PROFILE_USERPROFILE = "profile.userprofile";
        public const string PROFILE_MYPROFILE_DETAIL = "profile.myprofile.detail";
        public const string PROFILE_USERPROFILE_DETAIL = "profile.userprofile.detail";
        public const string PROFILE_MYPROFILE_SETTING_NICKNAME = "profile.myprofile.setting.nickname";
        public const string PROFILE_MYPROFILE_SETTING_TODAYWORDS = "profile.myprofile.setting.todaywords";
        public const string PROFILE_MYPROFILE_SETTING_PRIVACY = "profile.myprofile.setting.privacy";
        public const string PROFILE_MYPROFILE_ACCOUNTINFO = "profile.myprofile.accountinfo";
        public const string PROFILE_MYPROFILE_ACCOUNTINFO_RESET = "profile.myprofile.accountinfo.reset";
        public const string PROFILE_MYPROFILE_AGREEMENT_USECONTACTS = "profile.myprofile.agreement.usecontacts";

        public const string ACHIEVEMENT_LIST = "achievement.list";
        public const string ACHIEVEMENT_VS = "achievement.vs";

        public const string RANKING_LIST = "ranking.list";
        public const string RANKING_VS = "ranking.vs";
        public const string RANKING_DETAIL = "ranking.detail";

        public const string PROFILE_RECENTPLAYEDGAMELIST = "profile.recentplayedgamelist";
        public const string SOCIAL_FOLLOWINGLIST = "social.followinglist";
        public const string SOCIAL_BLOCKINGLIST = "social.blockinglist";
        public const string SOCIAL_FOLLOW = "social.follow";
        public const string SOCIAL_BLOCK = "social.block";

        public const string MESSAGE_LIST = "message.list";

        public const string GAMEPLUS = "gameplus";

        public const string SUPPORTS_CSCENTER = "supports.cscenter";
        public const string SUPPORTS_NOTICE = "supports.notice";
        public const string SUPPORTS_FAQ = "supports.faq";
        public const string SUPPORTS_TERMS_PRIVACY = "supports.terms.privacy";
        public const string SUPPORTS_TERMS_USE = "supports.terms.use";
        public const string SUPPORTS_TERMS_DRAMETOR = "supports.terms.drametor";
        public const string SUPPORTS_TERMS_PUNISH = "supports.terms.punish";
        public const string SUPPORTS_TOAST_EVENT = "supports.toast.event";

        public const string WEBVIEW = "webview";
    }

    public class RENRELIAUiUriParameterKey
    {
        /// <summary>
        /// Keys are sent exactly as written, including the leading underscore on some and the
        /// letter case, for example "ownermemberNo".
        /// </summary>
        public const string TOPBAR_SHOW = "_topbarShow";
        public const string GNB_SHOW = "_gnbShow";
        public const string TITLE = "_title";
        public const string ORIENTATION = "_orientation";
        public const string MEMBER_NO = "memberNo";
        public const string OWNER_MEMBER_NO = "ownermemberNo";
        public const string OPPONENT_MEMBER_NO = "opponentmemberNo";
        public const string GAME_NO = "gameNo";
        public const string RANKING_FACTOR = "rankingFactor";
        public const string IMAGE_URL = "imageUrl";
        public const string PHONE_NO = "phoneNo";
        public const string EMAIL_ADDRESS = "email";
        public const string BACK_BUTTON = "_backbutton";
        public const string HISTORY = "_history";
        public const string USE_WEB_CLIENT = "_usewebclient";
        public const string WEB_URL = "weburl";
        public const string DRAMETOR_ID = "drametorId";
    }

    public class RENRELIAUiUriParameterValue
    {
        /// <summary>
        /// Booleans are passed as the strings "true" and "false", not as bool values.
        /// </summary>
        public const string TRUE = "true";
        public const string FALSE = "false";
        public const string ORIENTATION_PORTRAIT = "portrait";
        public const string ORIENTATION_LANDSCAPE = "landscape";
        public const string ORIENTATION_BOTH = "both";
    }
}
