/*
 * Holds the process-wide registries that listeners are added to and removed from, and that the
 * callback side walks when the platform reports an event. Every collection is static and created
 * once when the type loads, so all code in the process shares the same instances and nothing has
 * to be set up before use. The After listeners sit in lists, while the Before, message, profile
 * and UI listeners sit in hash sets.
 */
namespace EVDANO.Renrelia {
  using System.Collections.Generic;

  /// <summary>
  /// The listeners the SDK's Add and Remove methods keep, fired by RENRELIACallbackManager when the
  /// platform reports the event.
  /// </summary>
  public class RENRELIAEventListener {
    /// <summary>
    /// Lists keep insertion order and accept the same listener twice. A listener added twice sits
    /// in the list twice, and removing it once still leaves one entry.
    /// </summary>
    public static List<RENRELIACore.RENRELIAAfterLoginListener> afterLoginListenerList = new List<RENRELIACore.RENRELIAAfterLoginListener> ();
    public static List<RENRELIACore.RENRELIAAfterLogoutListener> afterLogoutListenerList = new List<RENRELIACore.RENRELIAAfterLogoutListener> ();
    public static List<RENRELIACore.RENRELIAAfterResetAccountListener> afterResetAccountListenerList = new List<RENRELIACore.RENRELIAAfterResetAccountListener> ();
    public static List<RENRELIACore.RENRELIAAfterMappingToAccountListener> afterMappingToAccountListenerList = new List<RENRELIACore.RENRELIAAfterMappingToAccountListener> ();

    /// <summary>
    /// Hash sets ignore a second add of the same listener and give no defined iteration order. One
    /// Remove clears a listener, judged by the listener type's own equality.
    /// </summary>
    public static HashSet<RENRELIACore.RENRELIABeforeLoginListener> sReceiveBeforeLoginListenerSet = new HashSet<RENRELIACore.RENRELIABeforeLoginListener> ();
    public static HashSet<RENRELIACore.RENRELIABeforeLogoutListener> sReceiveBeforeLogoutListenerSet = new HashSet<RENRELIACore.RENRELIABeforeLogoutListener> ();
    public static HashSet<RENRELIACore.RENRELIABeforeResetAccountListener> sReceiveBeforeResetAccountListenerSet = new HashSet<RENRELIACore.RENRELIABeforeResetAccountListener> ();
    public static HashSet<RENRELIACore.RENRELIABeforeMappingToAccountListener> sReceiveBeforeMappingToAccountListenerSet = new HashSet<RENRELIACore.RENRELIABeforeMappingToAccountListener> ();

    public static HashSet<RENRELIAMessage.RENRELIAReceiveMessageListener> sReceiveMessageListenerSet = new HashSet<RENRELIAMessage.RENRELIAReceiveMessageListener> ();
    public static HashSet<RENRELIAMessage.RENRELIAReceivePacketListener> sReceivePacketListenerSet = new HashSet<RENRELIAMessage.RENRELIAReceivePacketListener> ();
    public static HashSet<RENRELIAMessage.RENRELIAReceivePushNotificationListener> sReceivePushNotificationListenerSet = new HashSet<RENRELIAMessage.RENRELIAReceivePushNotificationListener> ();
    public static HashSet<RENRELIAMyProfile.RENRELIAChangeMyProfileListener> sChangeMyProfileListenerSet = new HashSet<RENRELIAMyProfile.RENRELIAChangeMyProfileListener> ();
    public static HashSet<RENRELIAUiLauncher.RENRELIAUiEventListener> sUiEventListnerSet = new HashSet<RENRELIAUiLauncher.RENRELIAUiEventListener> ();
  }
}
