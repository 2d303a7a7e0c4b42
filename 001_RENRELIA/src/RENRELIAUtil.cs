/*
 * Exposes device queries, native dialogs and checks to game code, all routed on Android to static
 * methods of the Java class RenreliaUnityUtil. Synchronous getters call a private wrapper that
 * returns a Java string and pass it through Util.GetSystemString. Asynchronous calls first
 * register the caller's callback with RENRELIACallbackHandler, then hand only the resulting int
 * handle to the matching Java method. Each private wrapper opens and disposes its own
 * RENRELIAAndroidManager per call, so no Java class reference is kept between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using EVDANO.Renrelia;

/// <summary>
/// RENRELIAUtil.
/// </summary>
public class RENRELIAUtil {
  #region callback interface
  /// <summary>
  /// Each callback interface is stored by handle in RENRELIACallbackHandler. The native side gets only
  /// that handle.
  /// </summary>
  public interface RENRELIACheckCrackedDeviceCB {
    void OnCrackedDeviceCheck (bool isCracked, RENRELIAResult result);
  }

  public interface RENRELIACheckCheatingCB {
    void OnCheatingCheck (bool isCheated, RENRELIAResult result);
  }

  public interface RENRELIAAlertViewWithAgeRequirementCB {
    void OnCheckResult (RENRELIAAgeRequirement ageRequirement);
  }

  /// <summary>
  /// Members take the implicit values 0 to 3 in declaration order; inserting or reordering members
  /// changes those values.
  /// </summary>
  public enum RENRELIAAgeRequirement{
    RENRELIA_KID_NOT_PERMITTED_BY_PARENTS,
    RENRELIA_KID_PERMITTED_BY_PARENTS, // Kid premitted by parent.
    RENRELIA_ADULT,
    RENRELIA_ALREADY_AUTHENTICATED_AS_ADULT
  };

  public interface RENRELIAJogaWebViewCB {
    void onResult (RENRELIAJogaResult resultStatus);
  }

  /// <summary>
  /// Members take the implicit values 0 to 2 in declaration order, so their order fixes their
  /// numbers.
  /// </summary>
  public enum RENRELIAJogaResult{
    /// Agree view appear and user agree with the term(web view is dismissed).
    RENRELIA_JOGA_AGREE,
    /// User cancel agreeing with the term.
    RENRELIA_JOGA_CANCELED,
    /// Launching agree view is skipped because the user had agreed with the term.
    RENRELIA_JOGA_ALREADY_AGREED
  }

  public interface RENRELIAAlertViewWithToastTermsCB {
    void onCheckResult (bool isAgree);
  }
  #endregion

  #region hgc
  public interface RENRELIAAddressBookInfoCB {
    void onReceive (List<RENRELIAAddressBookPersonalInfo> addressBookPersonalInfos, RENRELIAResult result);
  }
  #endregion

  /// <summary>
  /// Comes from the managed RENRELIAUnityPlugin.Version, so it can differ from
  /// RENRELIANativeSdkVersion, which asks the Java library instead.
  /// </summary>
  public static string RENRELIAUnitySdkVersion {
    get {
      return RENRELIAUnityPlugin.Version;
    }
  }

  public static string RENRELIANativeSdkVersion {
    // Each read makes a new Java call through renreliaGetRenreliaSDKVersion; the value is not
    // cached here.
    get {
      return Util.GetSystemString (renreliaGetRenreliaSDKVersion ());
    }
  }

  /// <summary>
  /// This getter and the three after it are synchronous: each waits on one static Java call on
  /// RenreliaUnityUtil and returns that string after Util.GetSystemString.
  /// </summary>
  public static string GetSystemLanguageCode () {
    return Util.GetSystemString (renreliaGetSystemLanguageCode ());
  }

  public static string GetCountryCode () {
    return Util.GetSystemString (renreliaGetCountryCode ());
  }

  public static string GetCarrierName () {
    return Util.GetSystemString (renreliaGetCarrierName ());
  }

  public static string GetCarrierCode () {
    return Util.GetSystemString (renreliaGetCarrierCode ());
  }

  public static void AlertViewWithToastTerms (RENRELIAAlertViewWithToastTermsCB callback) {
    RENRELIALog.Debug ("Launch alert view with Toast terms");
    // Registering comes before the Java call so the handle already exists in
    // RENRELIACallbackHandler when the Java method receives it. A null callback yields handle -1,
    // which is still passed on.
    int handle = RENRELIACallbackHandler.RegisterCallback (callback);
    renreliaAlertViewWithToastTerms (handle);
  }

  /// <summary>
  /// hgc
  /// </summary>
  public static void QueryAddressBookInfos (RENRELIAAddressBookInfoCB callback) {
    RENRELIALog.Debug ("Query addressbook info");
    // The callback receives its entries as RENRELIAAddressBookPersonalInfo objects, each holding a
    // name and a phone number.
    int handle = RENRELIACallbackHandler.RegisterCallback (callback);
    renreliaLoadAddressBookInfos (handle);
  }

  public static void CheckCrackedDevice (RENRELIACheckCrackedDeviceCB callback) {
    RENRELIALog.Debug ("Check cracked device");
    // Same register-then-call order as AlertViewWithToastTerms; the interface declares a bool plus
    // a RENRELIAResult as the result.
    int handle = RENRELIACallbackHandler.RegisterCallback (callback);
    renreliaCheckCrackedDevice (handle);
  }

  public static void CheckCheating (RENRELIACheckCheatingCB callback) {
    RENRELIALog.Debug ("Check cheating");
    // Handles only increase, so two checks started back to back get different handles, for example
    // 3 and 4, and each handle maps to its own callback.
    int handle = RENRELIACallbackHandler.RegisterCallback (callback);
    renreliaCheckCheating (handle);
  }

  public static void AlertViewWithAgeRequirement (RENRELIAAlertViewWithAgeRequirementCB callback) {
    RENRELIALog.Debug ("Launch alert view with age requirement");
    int handle = RENRELIACallbackHandler.RegisterCallback (callback);
    renreliaAlertViewWithAgeRequirement (handle);
  }

  public static void JogaWebView(RENRELIAJogaWebViewCB callback) {
    RENRELIALog.Debug ("Launch Joga web view");
    int handle = RENRELIACallbackHandler.RegisterCallback (callback);
    renreliaJogaWebView (handle);
  }

  /// <summary>
  /// Passing false to Obsolete gives callers a compiler warning rather than an error, so existing
  /// calls still build.
  /// </summary>
  [Obsolete ("GetUniqueDeviceID() is deprecated.", false)]
  public static string GetUniqueDeviceID () {
    return Util.GetSystemString (renreliaGetUniqueDeviceId ());
  }

  /// /hng
  public static void CheckDrametorUserAuthValid (Action<RENRELIAResult, string, bool> callback) {
    RENRELIALog.Debug ("CheckDrametorUserAuthValid");
    // Unlike the interface-based calls, this callback is an Action; it is stored in the same
    // object-typed dictionary, so anything reading it through GetCallback gets an object and must
    // cast it back to Action<RENRELIAResult, string, bool>.
    int handle = RENRELIACallbackHandler.RegisterCallback (callback);
    renreliaCheckDrametorUserAuthValid (handle);
  }

  public static string GetDrametorUserAuthValidUrl () {
    // Synchronous: it fetches a string from Java and registers no callback.
    return Util.GetSystemString (renreliaDrametorUserAuthValidUrl ());
  }

  public static void CheckToastUserAuthValid (Action<RENRELIAResult, string, bool > callback) {
    RENRELIALog.Debug ("CheckToastUserAuthValid");
    // Same register-then-call order as CheckDrametorUserAuthValid, with the same Action shape for
    // the callback.
    int handle = RENRELIACallbackHandler.RegisterCallback (callback);
    renreliaCheckToastUserAuthValid (handle);

  }

  /// <summary>
  /// The enum is sent as its int, as in the worked cases REAUTH_TYPE to 0 and PAYMENT_TYPE to 1, so
  /// reordering the enum changes what Java receives.
  /// </summary>
  public static string GetToastUserAuthValidUrl (RENRELIAToastAuthType certType) {
    return Util.GetSystemString (renreliaToastUserAuthValidUrl ((int)certType));
  }

  /*** 
   * toast cert auth type.
   * 0: password, risk
   * 1: password
   */
  public enum RENRELIAToastAuthType
  {
    REAUTH_TYPE,
    PAYMENT_TYPE
  };

  /*************************************************** 
   * 
   * Extern UI - Android
   *
  ***************************************************/
  // get renrelia sdk library version
  private static string renreliaGetRenreliaSDKVersion () {
    // The using block disposes the Java class even if the call throws, and the returned string is
    // read before disposal.
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      return pluginClass.CallStatic<string> ("renreliaGetRenreliaSDKVersion");
    }
  }

  // check cracked device
  private static void renreliaCheckCrackedDevice (int handle) {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      // The non-generic CallStatic returns nothing, so any result for this check can only be
      // linked back through the handle.
      pluginClass.CallStatic ("renreliaCheckCrackedDevice", handle);
    }
  }

  // check cheating
  private static void renreliaCheckCheating (int handle) {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      pluginClass.CallStatic ("renreliaCheckCheating", handle);
    }
  }

  // get unique device id
  private static string renreliaGetUniqueDeviceId () {
    // Uses the same per-call class wrapper as the other getters; only the public method carries
    // the Obsolete mark.
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      return pluginClass.CallStatic<string> ("renreliaGetUniqueDeviceId");
    }
  }

  private static string renreliaGetSystemLanguageCode () {
    // Method names are looked up by string on the Java class, so each name must match the Java
    // method exactly, including case.
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      return pluginClass.CallStatic<string> ("renreliaGetSystemLanguageCode");
    }
  }

  private static string renreliaGetCountryCode () {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      return pluginClass.CallStatic<string> ("renreliaGetCountryCode");
    }
  }

  private static string renreliaGetCarrierName () {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      return pluginClass.CallStatic<string> ("renreliaGetCarrierName");
    }
  }

  private static string renreliaGetCarrierCode () {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      return pluginClass.CallStatic<string> ("renreliaGetCarrierCode");
    }
  }

  //alertViewWithAgeRequirement
  private static void renreliaAlertViewWithAgeRequirement (int handle) {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      // The handle is the only argument; the callback object itself never crosses to Java.
      pluginClass.CallStatic ("renreliaAlertViewWithAgeRequirement", handle);
    }
  }

  //launch joga web view
  private static void renreliaJogaWebView (int handle) {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      pluginClass.CallStatic ("renreliaJogaWebView", handle);
    }
  }

  private static void renreliaAlertViewWithToastTerms (int handle) {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      pluginClass.CallStatic ("renreliaAlertViewWithToastTerms", handle);
    }
  }

  private static void renreliaLoadAddressBookInfos (int handle) {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      pluginClass.CallStatic ("renreliaLoadAddressBookInfos", handle);
    }
  }

  //hng
  private static void renreliaCheckDrametorUserAuthValid (int handle) {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      // Java receives a plain int here, the value RegisterCallback returned, or -1 for a null
      // callback.
      pluginClass.CallStatic ("renreliaCheckDrametorUserAuthValid", handle);
    }
  }

  private static string renreliaDrametorUserAuthValidUrl () {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      return pluginClass.CallStatic<string> ("renreliaDrametorUserAuthValidUrl");
    }
  }

  private static void renreliaCheckToastUserAuthValid (int handle) {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      pluginClass.CallStatic ("renreliaCheckToastUserAuthValid", handle);
    }
  }

  /// <summary>
  /// The int is forwarded unchanged as the single argument of the Java call.
  /// </summary>
  private static string renreliaToastUserAuthValidUrl (int certType) {
    using (var pluginClass = new RENRELIAAndroidManager (RENRELIAAndroidManager.RENRELIA_UTIL_CLASS_NAME)){
      // certType is the int value of RENRELIAToastAuthType.
      return pluginClass.CallStatic<string> ("renreliaToastUserAuthValidUrl", certType);
    }
  }
}
