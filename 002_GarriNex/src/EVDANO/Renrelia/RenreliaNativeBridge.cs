/*
 * Forwards calls from C# to static methods of Java classes through Unity's Android interop. Each
 * feature area has a Get method and a Call method. Get encodes its arguments with MakeMessage,
 * passes a function key and that message to the area's Java get method, and converts the returned
 * string to the requested type. Call first registers a callback object to get an integer id, then
 * passes key, id and message and returns nothing. Each call creates a new AndroidJavaClass and
 * disposes it when the call returns. The methods after the deprecated marker follow the same
 * pattern against older Java classes.
 */
using UnityEngine;
using System;

namespace EVDANO.Renrelia
{
public class RenreliaNativeBridge
{
	/// <summary>
	/// Fully qualified Java class names, one per feature area. Each name is resolved when an
	/// AndroidJavaClass is constructed from it.
	/// </summary>
	private const string RENRELIA_CORE_CLASS             = "com.evlerel.renrelia.unity.RenreliaCore";
	private const string RENRELIA_PURCHASE_CLASS         = "com.evlerel.renrelia.unity.RenreliaPurchase";
	private const string RENRELIA_RANKING_CLASS          = "com.evlerel.renrelia.unity.RenreliaRanking";
	private const string RENRELIA_SOCIAL_CLASS           = "com.evlerel.renrelia.unity.RenreliaSocial";
	private const string RENRELIA_CONFIG_CLASS           = "com.evlerel.renrelia.unity.RenreliaConfiguration";
	private const string RENRELIA_UTIL_CLASS             = "com.evlerel.renrelia.unity.RenreliaUtil";
	
	private const string RENRELIA_UI_CLASS               = "com.evlerel.renrelia.unity.RenreliaUi";
	private const string RENRELIA_SUPPORT_PLATFORM_CLASS = "com.evlerel.renrelia.unity.RenreliaSupportPlatform";
	
	/// <summary>
	/// Java classes targeted by the deprecated methods near the end of this class.
	/// </summary>
	private const string DEPRECATED_TWITTER_CLASS   = "com.evlerel.renrelia.deprecated.RenreliaTwitter";
	private const string DEPRECATED_FB_CLASS        = "com.evlerel.renrelia.deprecated.RenreliaFacebook";
	private const string DEPRECATED_AMIGO_CLASS     = "com.evlerel.renrelia.deprecated.RenreliaAmigo";
	private const string DEPRECATED_SOCIAL_CLASS    = "com.evlerel.renrelia.deprecated.RenreliaSocial";
	private const string DEPRECATED_CGP_CLASS       = "com.evlerel.renrelia.deprecated.RenreliaCgp";
	private const string DEPRECATED_GAMEMAIL_CLASS  = "com.evlerel.renrelia.deprecated.RenreliaGameMail";
	private const string DEPRECATED_MSG_CLASS       = "com.evlerel.renrelia.deprecated.RenreliaMessage";
	
	public static void ReleaseObject(int handle)
	{
		// Passes the integer handle to removeObject on the Java object manager class. The Java
		// class is disposed as soon as the call returns.
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass("com.evlerel.renrelia.unity.ObjectManager"))
		{
		    adaptorClass.CallStatic("removeObject", handle);
		}
	}
	
	private static T ConvertValue<T>(string value)
	{
		// Maps a Java reply string to T with Convert. Text such as "true" or "True" becomes a
		// bool, decimal text becomes an int, double or long, and a string passes through
		// unchanged. Any other T gets its default without reading the value. A null reply gives
		// false or 0 for the value types, while text that does not parse makes Convert throw
		// FormatException.
		Type type = typeof(T);
		
		if (type == typeof(bool)) {
			// The double cast through object lets a concrete bool be returned as T. The unboxing
			// succeeds because T was just checked to be exactly bool.
			return (T)(object)Convert.ToBoolean(value);
		}
		else if (type == typeof(int)) {
			return (T)(object)Convert.ToInt32(value);
		}
		else if (type == typeof(double)) {
			return (T)(object)Convert.ToDouble(value);
		}
		else if (type == typeof(long)) {
			return (T)(object)Convert.ToInt64(value);
		}
		else if (type == typeof(string)) {
			return (T)(object)value;
		}
		else {
			return (T)(object)default(T);
		}
	}
	
	// Renrelia core functions
	public static T CoreGet<T>(int funcKey, params object[] paramArray)
	{
		// Produces the same "$" format that the Java side receives, so (5, "ab") is sent as
		// "5$2$ab$".
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_CORE_CLASS))
		{
		    // The Java method returns a string, which ConvertValue turns into T; a reply of "12"
		    // read through CoreGet<int> gives 12.
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaCoreGet", funcKey, param));
		}
	}
	
	public static void CoreCall(int funcKey, object cb, params object[] paramArray)
	{
		// Registration comes first, so the integer id exists before Java receives it. Only that
		// id, not the callback object, crosses to Java.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_CORE_CLASS))
		{
		    // Argument order for every Call method is key, callback id, message, and no value is
		    // read back.
		    adaptorClass.CallStatic("renreliaCoreCall", funcKey, callback, param);
		}
	}

    // Renrelia Purchase functions
	public static T PurchaseGet<T>(int funcKey, params object[] paramArray)
	{
		// Same encode, call and convert steps as CoreGet, against the purchase class.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_PURCHASE_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaPurchaseGet", funcKey, param));
		}
	}
	
	public static void PurchaseCall(int funcKey, object cb, params object[] paramArray)
	{
		// Same register, encode and call steps as CoreCall, against the purchase class.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_PURCHASE_CLASS))
		{
		    adaptorClass.CallStatic("renreliaPurchaseCall", funcKey, callback, param);
		}
	}

    // Renrelia Configuration functions
	public static T ConfigGet<T>(int funcKey, string paramMsg = null)
	{
		// Unlike the other Get methods, this sends paramMsg exactly as given without MakeMessage,
		// so the caller must encode it. It defaults to null.
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_CONFIG_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaConfigGet", funcKey, paramMsg));
		}
	}
	
	public static void ConfigCall(int funcKey, params object[] paramArray)
	{
		// Registers no callback, so the Java call receives only the key and the encoded message.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_CONFIG_CLASS))
		{
		    adaptorClass.CallStatic("renreliaConfigCall", funcKey, param);
		}
	}
	
	
	// Renrelia Util functions
	public static T UtilGet<T>(int funcKey, params object[] paramArray)
	{
		// Same pattern as CoreGet, against the util class.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_UTIL_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaUtilGet", funcKey, param));
		}
	}

	public static void UtilCall(int funcKey, object cb, params object[] paramArray)
	{
		// Same pattern as CoreCall, against the util class.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_UTIL_CLASS))
		{
		    adaptorClass.CallStatic("renreliaUtilCall", funcKey, callback, param);
		}
	}
	
	
	// Renrelia Social functions
	public static T SocialGet<T>(int funcKey, params object[] paramArray)
	{
		// Same pattern as CoreGet, against the current social class.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_SOCIAL_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaSocialGet", funcKey, param));
		}
	}
	
	public static void SocialCall(int funcKey, object cb, params object[] paramArray)
	{
		// Same pattern as CoreCall, against the current social class. _SocialCall below sends the
		// same Java method name to a different class.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_SOCIAL_CLASS))
		{
		    adaptorClass.CallStatic("renreliaSocialCall", funcKey, callback, param);
		}
	}

	// Renrelia Ranking functions
	public static T RankingGet<T>(int funcKey, params object[] paramArray)
	{
		// Same pattern as CoreGet, against the ranking class.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_RANKING_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaRankingGet", funcKey, param));
		}
	}
	
	// Renrelia Ranking Score functions
	public static T RankingScoreGet<T>(int funcKey, params object[] paramArray)
	{
		// Uses the same Java class as RankingGet, but funcKey is read by renreliaRankingScoreGet, not
		// by renreliaRankingGet.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_RANKING_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaRankingScoreGet", funcKey, param));
		}
	}
	
	public static void RankingCall(int funcKey, object cb, params object[] paramArray)
	{
		// Same pattern as CoreCall, against the ranking class.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_RANKING_CLASS))
		{
		    adaptorClass.CallStatic("renreliaRankingCall", funcKey, callback, param);
		}
	}

	// Ui functions
	public static T UiGet<T>(int funcKey, params object[] paramArray)
	{
		// Same pattern as CoreGet, against the UI class.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_UI_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaUiGet", funcKey, param));
		}
	}
	
	public static void UiCall(int funcKey, object cb, params object[] paramArray)
	{
		// Same pattern as CoreCall, against the UI class.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_UI_CLASS))
		{
		    adaptorClass.CallStatic("renreliaUiCall", funcKey, callback, param);
		}
	}
	
	// SupportPlatform functions
	public static void SupportPlatformCall(int funcKey, object cb, params object[] paramArray)
	{
		// Same pattern as CoreCall, against the support-platform class.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(RENRELIA_SUPPORT_PLATFORM_CLASS))
		{
		    adaptorClass.CallStatic("renreliaSupportPlatformCall", funcKey, callback, param);
		}
	}

	
// Deprecated functions

	// RenreliaTwitter functions
	public static void TwitterCall(int funcKey, object cb, params object[] paramArray)
	{
		// Like every deprecated method below, this uses the same register, encode and call steps
		// as the current areas, each against its own deprecated Java class constant.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_TWITTER_CLASS))
		{
		    adaptorClass.CallStatic("renreliaTwitterCall", funcKey, callback, param);
		}

	}

	// RenreliaFacebook functions
	public static T FBGet<T>(int funcKey, params object[] paramArray)
	{
		// Same pattern as CoreGet, against the class held in DEPRECATED_FB_CLASS.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_FB_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaFBGet", funcKey, param));
		}
	}
	
	public static void FBCall(int funcKey, object cb, params object[] paramArray)
	{
		// Same pattern as CoreCall, against the class held in DEPRECATED_FB_CLASS.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_FB_CLASS))
		{
		    adaptorClass.CallStatic("renreliaFBCall", funcKey, callback, param);
		}
	}

	// RenreliaAmigo functions
	public static void AmigoCall(int funcKey, object cb, params object[] paramArray)
	{
		// Same pattern as CoreCall, against the class held in DEPRECATED_AMIGO_CLASS.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_AMIGO_CLASS))
		{
		    adaptorClass.CallStatic("renreliaAmigoCall", funcKey, callback, param);
		}
	}

	// RenreliaSocial functions
	public static void _SocialCall(int funcKey, object cb, params object[] paramArray)
	{
		// Shares the method name renreliaSocialCall with SocialCall. Only the target class, the
		// deprecated social class, tells the two apart.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_SOCIAL_CLASS))
		{
		    adaptorClass.CallStatic("renreliaSocialCall", funcKey, callback, param);
		}
	}
	
	// RenreliaCgp functions 
	public static T CgpGet<T>(int funcKey, params object[] paramArray)
	{
		// Same pattern as CoreGet, against the class held in DEPRECATED_CGP_CLASS.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_CGP_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaCgpGet", funcKey, param));
		}
	}
	
	public static void CgpCall(int funcKey, object cb, params object[] paramArray)
	{
		// Same pattern as CoreCall, against the class held in DEPRECATED_CGP_CLASS.
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_CGP_CLASS))
		{
		    adaptorClass.CallStatic("renreliaCgpCall", funcKey, callback, param);
		}
	}


	// RenreliaPromotion functions 
	public static T PromoInfoGet<T>(int funcKey, params object[] paramArray)
	{
		// Targets the same Java class as CgpGet and CgpCall; only the Java method name selects the
		// promotion info lookup.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_CGP_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaPromoInfoGet", funcKey, param));
		}
	}

	public static T PromoItemGet<T>(int funcKey, params object[] paramArray)
	{
		// Same class as PromoInfoGet; it differs only in the Java method name it calls.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_CGP_CLASS))
		{
		    return ConvertValue<T>(adaptorClass.CallStatic<string>("renreliaPromoItemGet", funcKey, param));
		}
	}

	// RenreliaMail functions
	public static void MailCall(int funcKey, object cb, params object[] paramArray)
	{
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		// Same pattern as CoreCall, against the class held in DEPRECATED_GAMEMAIL_CLASS.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_GAMEMAIL_CLASS))
		{
		    adaptorClass.CallStatic("renreliaMailCall", funcKey, callback, param);
		}
	}

	// RenreliaMessage functions
	public static void MsgCall(int funcKey, object cb, params object[] paramArray)
	{
		int callback = RENRELIACallbackHandler.RegisterCallback(cb);
		
		// Same pattern as CoreCall, against the class held in DEPRECATED_MSG_CLASS. As with every
		// method here, the Java class is disposed when the call returns.
		string param = NativePluginUtil.StringBuilder.MakeMessage(paramArray);
		
		using (AndroidJavaClass adaptorClass = new AndroidJavaClass(DEPRECATED_MSG_CLASS))
		{
		    adaptorClass.CallStatic("renreliaMsgCall", funcKey, callback, param);
		}
	}
	
}
}
