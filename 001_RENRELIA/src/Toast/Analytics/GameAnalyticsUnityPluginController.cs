using UnityEngine;

namespace Toast.Analytics
{
    /// <summary>
    /// The analytics plugin's scene object: holds the SDK settings shown in the inspector, hands
    /// itself to the plugin on Awake and starts the SDK with them.
    /// </summary>
    public class GameAnalyticsUnityPluginController : MonoBehaviour
    {
        public string appId = "APP_ID";
        public string companyId = "COMPANY_ID";
        public string appVersion = "1.0.0";

        /// <summary>
        /// Public, since the plugin calls it when it finds the controller before the engine has.
        /// </summary>
        public void Awake()
        {
            GameAnalyticsUnityPlugin.instance.controller = this;
            DontDestroyOnLoad(gameObject);
            GameAnalyticsUnityPlugin.instance.initializeSdk();
        }
    }
} // end of namespace Toast.Analytics
