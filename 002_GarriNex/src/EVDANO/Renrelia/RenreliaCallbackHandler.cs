/*
 * Keeps a process-wide table from integer handles to callback objects, so a callback can be stored
 * now, then looked up or dropped later by its handle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EVDANO.Renrelia {
    public class RENRELIACallbackHandler {

        private static int handle = 0;

        private static Dictionary<int, System.Object> callbackDic = new Dictionary<int, System.Object>();

        public static int RegisterCallback(System.Object callback)
        {
            if (callback != null)
            {
                callbackDic.Add(handle, callback);
                // Returns the current handle, then advances it: the first callback gets 0, the
                // next 1. Removed handles are not reused.
                return handle++;
            }
            else
            {
                // A null callback is never stored.
                return -1;
            }
        }

        public static System.Object GetCallback(int handle)
        {
            if (callbackDic.ContainsKey(handle))
            {
                return callbackDic[handle];
            }
            else
            {
                return null;
            }
        }

        public static void UnregisterCallback(int handle)
        {
            if (callbackDic.ContainsKey(handle))
            {
                callbackDic.Remove(handle);
            }
        }
    }
}
