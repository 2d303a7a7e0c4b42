/*
 * Exposes an Android analytics SDK to Unity through a singleton that is created on first access.
 * The controller property finds a GameAnalyticsUnityPluginController in the scene when none is set
 * and calls its Awake. initializeSdk reads its settings from that controller. Both SDK methods
 * call static methods on the Java class and return their int results.
 */
using UnityEngine;

namespace Toast.Analytics
{
    public class GameAnalyticsUnityPlugin
    {
        public static GameAnalyticsUnityPlugin _instance;
        public GameAnalyticsUnityPluginController _controller;

        public static GameAnalyticsUnityPlugin instance
        {
            get
            {
                if (null == _instance)
                    _instance = new GameAnalyticsUnityPlugin();

                return _instance;
            }
        }

        public GameAnalyticsUnityPluginController controller
        {
            get
            {
                // The found controller is not assigned here; _controller is returned as it stands
                // after Awake runs. With no controller in the scene, FindObjectOfType returns null
                // and calling Awake throws.
                if (null == _controller)
                    ((GameAnalyticsUnityPluginController)UnityEngine.Object.FindObjectOfType(typeof(GameAnalyticsUnityPluginController))).Awake();
                return _controller;
            }

            set
            {
                // Assigning the controller that is already set does nothing.
                if (_controller == value)
                    return;

                _controller = value;
            }
        }

        /// <summary>
        /// The SDK's Android class, whose static methods every call below reaches.
        /// </summary>
        private const string JAVA_CLASS = "com.toast.android.analytics.GameAnalytics";

        /// <summary>
        /// Starts the SDK with the controller's inspector settings and the name of its object.
        /// </summary>
        public int initializeSdk()
        {
            // A new AndroidJavaClass is created for each call and disposed when it returns.
            using (AndroidJavaClass sdk = new AndroidJavaClass(JAVA_CLASS))
                return sdk.CallStatic<int>("initializeSdk", controller.appId, controller.companyId, controller.appVersion, controller.name);
        }

        public int traceEvent(string eventType, string eventCode, string param1, string param2, double value, int level)
        {
            using (AndroidJavaClass sdk = new AndroidJavaClass(JAVA_CLASS))
                return sdk.CallStatic<int>("traceEvent", eventType, eventCode, param1, param2, value, level);
        }
    }
} // end of namespace Toast.Analytics
