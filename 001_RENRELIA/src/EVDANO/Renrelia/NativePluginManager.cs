/*
 * Releases a native object by passing its int handle to a static method of an Android Java
 * activity class.
 */
using UnityEngine;

namespace EVDANO.Renrelia
{
    public class NativePluginManager
    {
        static AndroidJavaClass _activityClass = new AndroidJavaClass("com.evlerel.renrelia.unity.RenreliaUnityActivity");

        public static void ReleaseObject(int handle)
        {
            _activityClass.CallStatic("renreliaReleaseObject", handle);
        }
    }
}
