namespace EVDANO.Renrelia {
  using UnityEngine;

  /// <summary>
  /// Receives the platform plugin's messages on the plugin controller's object.
  /// </summary>
  public class RENRELIACallbackManager : MonoBehaviour {
  }
}
