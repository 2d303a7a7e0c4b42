/*
 * Reads service settings held by the Java class "RenreliaUnityServiceProperty".
 * LoadServiceProperties registers a callback and asks that class to load the settings. The getters
 * return web URLs, server addresses, the launching state and the maximum ranking size. Web and
 * server names arrive as enum members, and switch statements turn them into fixed string keys
 * before the lookup. Each private helper makes its own manager in a using block, so nothing is
 * held between calls and the class needs no Dispose.
 */
using EVDANO.Renrelia;

public class RENRELIAServiceProperties
{
	/// <summary>
	/// The values are explicit and not contiguous, so an int from the Java side matches a member by
	/// number, not by position. GetLaunchingState casts without a check, so a number such as 5
	/// comes back as an unnamed value.
	/// </summary>
	public enum RENRELIALaunchingState
	{
		RENRELIA_LAUNCHINGSTATE_OK = 0,
		RENRELIA_LAUNCHINGSTATE_GAME_INFO_FAIL = 1,
		RENRELIA_LAUNCHINGSTATE_CLIENT_VERSION_FAIL = 2,
		RENRELIA_LAUNCHINGSTATE_CLIENT_LATESET_VERSION_EXIST = 3,
		RENRELIA_LAUNCHINGSTATE_DRAMETOR_INSPECTION = 4,
		RENRELIA_LAUNCHINGSTATE_GAME_INSPECTION = 8,
		RENRELIA_LAUNCHINGSTATE_PLATFORM_INSPECTION = 10,
		RENRELIA_LAUNCHINGSTATE_RESOURCE_UPDATE_FAIL = 20,
		RENRELIA_LAUNCHINGSTATE_BLOCKED_DEVICE = 91,
		RENRELIA_LAUNCHINGSTATE_NOT_USABLE_DEVICE = 92,
		RENRELIA_LAUNCHINGSTATE_SERVICE_CLOSED = 98,
		RENRELIA_LAUNCHINGSTATE_INTERNAL_ERROR = 99,
		RENRELIA_LAUNCHINGSTATE_ACCESS_DENIED = 255
	}

	/// <summary>
	/// Each member has a case in GetWebURL that gives its key. A new member needs a case there too,
	/// or the lookup is made with string.Empty.
	/// </summary>
	public enum RENRELIAWebName
	{
		RENRELIA_WEBNAME_PRIVACY_URL,
		RENRELIA_WEBNAME_TERMS_URL,
		RENRELIA_WEBNAME_SMART_TERMS_URL,
		RENRELIA_WEBNAME_DOWNLOAD_URL,
		RENRELIA_WEBNAME_SMS_CERT_HELP_URL,
		RENRELIA_WEBNAME_FAQ_URL,
		RENRELIA_WEBNAME_PUNISH_INFO_URL,
		RENRELIA_WEBNAME_MINI_BANNER_URL,
		RENRELIA_WEBNAME_WEB_CS_URL,
		RENRELIA_WEBNAME_GAME_REDIRECTION,
		RENRELIA_WEBNAME_WEBUIBASE,
		RENRELIA_WEBNAME_TOAST_EVENT_URL,
		RENRELIA_WEBNAME_PERSONAL_INFO_COLLECTION_URL
	}

	public enum RENRELIAServerName
	{
		RENRELIA_SERVERNAME_NOTICE,
		RENRELIA_SERVERNAME_GAME_INDICATOR_BIP,
		RENRELIA_SERVERNAME_MFS,
		RENRELIA_SERVERNAME_CS,
		RENRELIA_SERVERNAME_IMAGE,
		RENRELIA_SERVERNAME_IMAGE_RESIZE,
		RENRELIA_SERVERNAME_GAME_PLUS,
		RENRELIA_SERVERNAME_STABILITY_BIP,
		RENRELIA_SERVERNAME_SILOS,
		RENRELIA_SERVERNAME_LOGIN,
		RENRELIA_SERVERNAME_GAMESVR,
		RENRELIA_SERVERNAME_NOMAD,
		RENRELIA_SERVERNAME_RTA_BIP,
		RENRELIA_SERVERNAME_PHOTO,
		RENRELIA_SERVERNAME_LCS
	}

	public interface RENRELIALoadServicePropertiesCB
	{
		void OnServicePropertiesLoad (RENRELIAResult result);
	}

	/// <summary>
	/// Only starts the load. The outcome goes to the registered callback, not to the caller.
	/// </summary>
	public void LoadServiceProperties (RENRELIALoadServicePropertiesCB callback)
	{
		RENRELIALog.Debug ("Load service properties");
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);
		renreliaLoadServiceProperties (handle);
	}

	public string GetWebURL (RENRELIAWebName webName)
	{
		// The keys are camelCase and are not always built from the member name: WEB_CS_URL gives
		// "webCSUrl" and WEBUIBASE gives "webUiBase". A value outside the enum, such as
		// (RENRELIAWebName)99, hits default and looks up string.Empty.
		string strWebName = string.Empty;

		switch (webName) {
		case RENRELIAWebName.RENRELIA_WEBNAME_PRIVACY_URL:  
			strWebName = "privacyUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_TERMS_URL:  
			strWebName = "termsUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_SMART_TERMS_URL:  
			strWebName = "smartTermsUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_DOWNLOAD_URL:  
			strWebName = "downloadUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_SMS_CERT_HELP_URL:  
			strWebName = "smsCertHelpUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_FAQ_URL: 
			strWebName = "faqUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_PUNISH_INFO_URL:  
			strWebName = "punishInfoUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_MINI_BANNER_URL: 
			strWebName = "miniBannerUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_WEB_CS_URL:  
			strWebName = "webCSUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_GAME_REDIRECTION: 
			strWebName = "gameRedirectionUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_WEBUIBASE: 
			strWebName = "webUiBase";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_TOAST_EVENT_URL: 
			strWebName = "toastEventUrl";
			break;
		case RENRELIAWebName.RENRELIA_WEBNAME_PERSONAL_INFO_COLLECTION_URL: 
			strWebName = "personalInfoCollectionUrl";
			break;
		default:
			break;
		}
		return Util.GetSystemString (renreliaLncGetWebURL (strWebName));
	}

	public string GetServerAddress (RENRELIAServerName serverName)
	{
		// Each key is the member name without the RENRELIA_SERVERNAME_ prefix; IMAGE_RESIZE, for
		// example, gives "IMAGE_RESIZE". A value outside the enum hits default and looks up
		// string.Empty, so a new member needs its own case.
		string strServerName = string.Empty;

		switch (serverName) {
		case RENRELIAServerName.RENRELIA_SERVERNAME_NOTICE:  
			strServerName = "NOTICE";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_GAME_INDICATOR_BIP:  
			strServerName = "GAME_INDICATOR_BIP";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_MFS:  
			strServerName = "MFS";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_CS:  
			strServerName = "CS";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_IMAGE:  
			strServerName = "IMAGE";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_IMAGE_RESIZE: 
			strServerName = "IMAGE_RESIZE";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_GAME_PLUS:  
			strServerName = "GAME_PLUS";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_STABILITY_BIP:  
			strServerName = "STABILITY_BIP";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_SILOS: 
			strServerName = "SILOS";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_LOGIN:   
			strServerName = "LOGIN";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_GAMESVR:   
			strServerName = "GAMESVR";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_NOMAD:   
			strServerName = "NOMAD";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_RTA_BIP:  
			strServerName = "RTA_BIP";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_PHOTO:  
			strServerName = "PHOTO";
			break;
		case RENRELIAServerName.RENRELIA_SERVERNAME_LCS:  
			strServerName = "LCS";
			break;
		default:
			break;
		}
		return Util.GetSystemString (renreliaLncGetServerAddress (strServerName));
	}

	public RENRELIALaunchingState GetLaunchingState ()
	{
		return (RENRELIALaunchingState)renreliaGetLaunchingState ();
	}

	public int GetMaxRankingSize ()
	{
		// The value is read from the Java side again on every call and is never kept.
		return renreliaLncGetMaxRankingSize ();
	}

	private void renreliaLoadServiceProperties (int handle)
	{
		using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager ("RenreliaUnityServiceProperty")) {
			androidClass.CallStatic ("renreliaLoadServiceProperties", handle);
		}
	}

	private string renreliaLncGetWebURL (string webName)
	{
		using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager ("RenreliaUnityServiceProperty")) {
			// The value is read inside the using block and returned after the manager has been
			// disposed.
			return androidClass.CallStatic<string> ("renreliaLncGetWebURL", webName);
		}
	}

	private string renreliaLncGetServerAddress (string serverName)
	{
		using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager ("RenreliaUnityServiceProperty")) {
			return androidClass.CallStatic<string> ("renreliaLncGetServerAddress", serverName);
		}
	}

	private int renreliaGetLaunchingState ()
	{
		using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager ("RenreliaUnityServiceProperty")) {
			return androidClass.CallStatic<int> ("renreliaGetLaunchingState");
		}
	}

	private int renreliaLncGetMaxRankingSize ()
	{
		using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager ("RenreliaUnityServiceProperty")) {
			return androidClass.CallStatic<int> ("renreliaLncGetMaxRankingSize");
		}
	}
}
