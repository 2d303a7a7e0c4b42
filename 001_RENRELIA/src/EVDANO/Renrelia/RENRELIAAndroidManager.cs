namespace EVDANO.Renrelia {
  using UnityEngine;
  using System;

  /// <summary>
  /// renrelia android manager.
  /// This class simplify that manager controll android sdk.
  /// </summary>
  public class RENRELIAAndroidManager : IDisposable {
    /// <summary>
    /// The RENRELIA unity android package name.
    /// </summary>
    private const string RENRELIA_PACKAGE_NAME = "com.evlerel.renrelia.unity";
    /// <summary>
    /// The RENRELIA core class.
    /// </summary>
    public const string RENRELIA_CORE_CLASS_NAME = "RenreliaUnityCore";
    /// <summary>
    /// The RENRELIA payment class.
    /// </summary>
    public const string RENRELIA_PAYMENT_CLASS_NAME = "RenreliaUnityPayment";
    /// <summary>
    /// The RENRELIA Item Delivery class.
    /// </summary>
    public const string RENRELIA_ITEMDELIVERY_CLASS_NAME = "RenreliaUnityItemDelivery";
    /// <summary>
    /// The RENRELIA achievement class.
    /// </summary>
    public const string RENRELIA_ACHIEVEMENT_CLASS_NAME = "RenreliaUnityAchievement";
    /// <summary>
    /// The RENRELIA ranking class.
    /// </summary>
    public const string RENRELIA_RANKING_CLASS_NAME = "RenreliaUnityRanking";
    /// <summary>
    /// The RENRELIA profile class name.
    /// </summary>
    public const string RENRELIA_PROFILE_CLASS_NAME = "RenreliaUnityProfile";
    /// <summary>
    /// The RENRELIA my profile class name.
    /// </summary>
    public const string RENRELIA_MYPROFILE_CLASS_NAME = "RenreliaUnityMyProfile";
    /// <summary>
    /// The RENRELIA gamemail class name.
    /// </summary>
    public const string RENRELIA_GAMEMAIL_CLASS_NAME = "RenreliaUnityGameMail";
    /// <summary>
    /// The RENRELIA amigo class name.
    /// </summary>
    public const string RENRELIA_AMIGO_CLASS_NAME = "RenreliaUnityAmigo";
    /// <summary>
    /// The RENRELIA social class name.
    /// </summary>
    public const string RENRELIA_SOCIAL_CLASS_NAME = "RenreliaUnitySocial";
    /// <summary>
    /// The RENRELIA cgp class name.
    /// </summary>
    public const string RENRELIA_CGP_CLASS_NAME = "RenreliaUnityCgp";
    /// <summary>
    /// The RENRELIA configuration class name.
    /// </summary>
    public const string RENRELIA_CONFIGURATION_CLASS_NAME = "RenreliaUnityConfiguration";
    /// <summary>
    /// The RENRELIA kakao class name.
    /// </summary>
    public const string RENRELIA_KAKAO_CLASS_NAME = "RenreliaUnityKakao";
    /// <summary>
    /// The RENRELIA twitter class name.
    /// </summary>
    public const string RENRELIA_TWITTER_CLASS_NAME = "RenreliaUnityTwitter";
    /// <summary>
    /// The RENRELIA facebook class name.
    /// </summary>
    public const string RENRELIA_FB_CLASS_NAME = "RenreliaUnityFacebook";
    /// <summary>
    /// The RENRELIA memberdata class name.
    /// </summary>
    public const string RENRELIA_MEMBERDATA_CLASS_NAME = "RenreliaUnityMemberData";
    /// <summary>
    /// The RENRELIA message class name.
    /// </summary>
    public const string RENRELIA_MESSAGE_CLASS_NAME = "RenreliaUnityMessage";
    /// <summary>
    /// The RENRELIA unity util android class name.
    /// </summary>
    public const string RENRELIA_UTIL_CLASS_NAME = "RenreliaUnityUtil";
    /// <summary>
    /// The RENRELIA unity UI util android class name.
    /// </summary>
    public const string RENRELIA_UI_CLASS_NAME = "RenreliaUnityUi";
    /// <summary>
    /// The RENRELIA service property class.
    /// </summary>
    public const string RENRELIA_SERVICE_PROPERTY_CLASS_NAME = "RenreliaUnityServiceProperty";

    /// <summary>
    /// Created in the constructor and released only by Dispose. Calls after Dispose go to a
    /// disposed Java class.
    /// </summary>
    private AndroidJavaClass _androidClass;

    /// <summary>
    /// Initializes a new instance of the <see cref="EVDANO.Renrelia.RENRELIAAndroidManager"/> class.
    /// </summary>
    /// <param name="className">Class name.</param>
    public RENRELIAAndroidManager(string className){
      // The full Java name is the package plus the short name. For example, RENRELIA_UTIL_CLASS_NAME
      // becomes "com.evlerel.renrelia.unity.RenreliaUnityUtil". Short names must match the Java class
      // exactly, including case.
      _androidClass = new AndroidJavaClass (RENRELIA_PACKAGE_NAME + "." + className);
    }

    /// <summary>
    /// Release android java class.
    /// This method is invoked when dispose method is invoked.
    /// </summary>
    public void Dispose()
    {
      // Frees the Java class reference. Wrap instances in using so this runs even when the call
      // throws.
      _androidClass.Dispose ();
    }

    /// <summary>
    /// Calls the static.
    /// </summary>
    /// <param name="methodName">Method name.</param>
    /// <param name="args">Arguments.</param>
    public void CallStatic (string methodName, params object[] args)
    {
      // Arguments are forwarded as given. Their count and types must match a static Java method
      // with this name.
      _androidClass.CallStatic (methodName, args);
    }

    /// <summary>
    /// Calls the static method.
    /// </summary>
    /// <typeparam name="T">Return type.</typeparam>
    /// <param name="methodName">Method name.</param>
    /// <param name="args">Arguments.</param>
    public T CallStatic<T> (string methodName, params object[] args)
    {
      // T must be a type the Java method's return converts to. String getters here use string.
      return _androidClass.CallStatic<T> (methodName, args);
    }

  }
}
