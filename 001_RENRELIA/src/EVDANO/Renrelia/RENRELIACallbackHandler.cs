namespace EVDANO.Renrelia {
  using UnityEngine;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// RENRELIACallbackHandler. Store callback and pass hadle for Android native
  /// </summary>
  public class RENRELIACallbackHandler {
    /// <summary>
    /// Next handle to give out. Handles start at 0 and rise by one per registration, and they are
    /// never reused.
    /// </summary>
    private static int handle = 0;
    private static Dictionary<int, object> callbackDic = new Dictionary<int, object>();

    /// <summary> Register a callback.</summary>
    /// <returns>Callback handle Id.</returns>
    /// <param name="callback">Callback.</param>
    public static int RegisterCallback (System.Object callback)
    {
      // A null callback is not stored. It yields -1, which GetCallback never finds.
      if (callback != null) {
        // Add throws on a duplicate key. Handles stay unique only while the counter has not
        // wrapped past int.MaxValue.
        callbackDic.Add (handle, callback);
        // Returns the current value, then increments. The first handle is 0, the next 1.
        return handle++;
      }
      return -1;
    }

    /// <summary> Gets the callback by handle.</summary>
    /// <returns>The callback.</returns>
    /// <param name="handle">Handle.</param>
    public static object GetCallback (int handle)
    {
      // Unknown, released or -1 handles return null. Callers must check before casting.
      if (callbackDic.ContainsKey (handle)) {
        return callbackDic [handle];
      }
      return null;
    }

    /// <summary> Release the callback handle.</summary>
    /// <param name="handle">Handle.</param>
    public static void UnregisterCallback (int handle)
    {
      // Removing a handle that is absent does nothing, so releasing twice is harmless. Entries
      // stay in the map until this is called.
      if (callbackDic.ContainsKey (handle)) {
        callbackDic.Remove (handle);
      }
    }
  }
}
