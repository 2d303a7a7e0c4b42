// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityUi (the
// platform's own views: UI URIs with their parameters, and the stack of open views).
using System.Collections.Generic;

namespace RenreliaPlugin
{
    /// <summary>A UI URI: the view's action and its parameters.</summary>
    public class UiUri
    {
        public string Action = "";
        public Dictionary<string, string> Params = new Dictionary<string, string>();

        public UiUri Copy() { return new UiUri { Action = Action, Params = new Dictionary<string, string>(Params) }; }
    }

    public partial class State
    {
        /// <summary>The open platform views, the top one last.</summary>
        public readonly List<UiUri> UiViews = new List<UiUri>();
    }

    public class RenreliaUnityUi
    {
        const string Listeners = "sUiEventListnerSet";
        const string UseContacts = "profile.myprofile.agreement.usecontacts";
        static State S { get { return Platform.S; } }

        /// <summary>The views the platform has; the support pages are web pages of the service properties (key/path).</summary>
        static readonly Dictionary<string, string> Views = new Dictionary<string, string>
        {
            { "profile.myprofile", null }, { "profile.userprofile", null }, { "profile.myprofile.detail", null },
            { "profile.userprofile.detail", null }, { "profile.myprofile.setting.nickname", null },
            { "profile.myprofile.setting.todaywords", null }, { "profile.myprofile.setting.privacy", null },
            { "profile.myprofile.accountinfo", null }, { "profile.myprofile.accountinfo.reset", null }, { UseContacts, null },
            { "achievement.list", null }, { "achievement.vs", null }, { "ranking.list", null }, { "ranking.vs", null },
            { "ranking.detail", null }, { "profile.recentplayedgamelist", null }, { "social.followinglist", null },
            { "social.blockinglist", null }, { "social.follow", null }, { "social.block", null }, { "message.list", null },
            { "gameplus", null }, { "webview", null },
            { "supports.cscenter", "webCSUrl" }, { "supports.notice", "webUiBase/notice" }, { "supports.faq", "faqUrl" },
            { "supports.terms.privacy", "privacyUrl" }, { "supports.terms.use", "termsUrl" },
            { "supports.terms.drametor", "smartTermsUrl" }, { "supports.terms.punish", "punishInfoUrl" },
            { "supports.toast.event", "toastEventUrl" }
        };

        /// <summary>A new URI for the action, or -1 before the service properties are loaded.</summary>
        public int renreliaGetUiUri(string action)
        {
            if (!S.ServicePropertiesLoaded) return -1;
            UiUri uri = new UiUri { Action = action ?? "" };
            if (Views.TryGetValue(uri.Action, out string page) && page != null)
            {
                string[] keyAndPath = page.Split(new[] { '/' }, 2);
                uri.Params["weburl"] = new RenreliaUnityServiceProperty().renreliaLncGetWebURL(keyAndPath[0]) + (keyAndPath.Length > 1 ? "/" + keyAndPath[1] : "");
            }
            if (S.LoggedIn != null && uri.Action.StartsWith("profile.myprofile")) uri.Params["memberNo"] = S.LoggedIn.MemberNo.ToString();
            return S.Keep(uri);
        }

        /// <summary>
        /// Opens the view on top of the open ones (the view under it is hidden). Fails for an unknown
        /// URI or action, a web view with no URL, a member view when not signed in, an unknown member.
        /// </summary>
        public bool renreliaUilaunch(int uiUriNum)
        {
            UiUri uri = S.Get<UiUri>(uiUriNum);
            if (uri == null || !Views.ContainsKey(uri.Action)) return false;
            bool web = uri.Action == "webview" || uri.Action.StartsWith("supports.");
            if (web && string.IsNullOrEmpty(Param(uri, "weburl"))) return false;
            if (!web && S.LoggedIn == null) return false;
            string memberNo = Param(uri, "memberNo");
            if (uri.Action.StartsWith("profile.userprofile") && memberNo == null) return false;
            if (memberNo != null && (!long.TryParse(memberNo, out long no) || S.FindMember(no) == null)) return false;

            if (S.UiViews.Count > 0) Platform.Event(Listeners, "OnHide");
            S.UiViews.Add(uri.Copy());
            Platform.Event(Listeners, "OnShow");
            // The agreement view asks the member to let the game use the address book.
            if (uri.Action == UseContacts && S.UserAgrees) S.LoggedIn.ContactsAgreed = true;
            return true;
        }

        static string Param(UiUri uri, string key) { return uri.Params.TryGetValue(key ?? "", out string v) ? v : null; }

        /// <summary>A new URI copied from the top view, or -1 when none is open.</summary>
        public int renreliaUiGetCurrentView()
        {
            return S.UiViews.Count == 0 ? -1 : S.Keep(S.UiViews[S.UiViews.Count - 1].Copy());
        }

        public void renreliaUiCloseAllView()
        {
            for (int i = S.UiViews.Count; i > 0; i--) Platform.Event(Listeners, "OnClose");
            S.UiViews.Clear();
        }

        public bool renreliaIsUiShow() { return S.UiViews.Count > 0; }

        public string renreliaUiUriAction(int uiUriNum) { return S.Get<UiUri>(uiUriNum)?.Action; }

        public bool renreliaUiContainUriParameter(int uiUriNum, string key)
        {
            UiUri uri = S.Get<UiUri>(uiUriNum);
            return uri != null && Param(uri, key) != null;
        }

        public string renreliaUiGetUriParameter(int uiUriNum, string key)
        {
            UiUri uri = S.Get<UiUri>(uiUriNum);
            return uri == null ? null : Param(uri, key);
        }

        public void renreliaUiSetUriParameter(int uiUriNum, string key, string val)
        {
            UiUri uri = S.Get<UiUri>(uiUriNum);
            if (uri != null && !string.IsNullOrEmpty(key)) uri.Params[key] = val ?? "";
        }
    }
}
