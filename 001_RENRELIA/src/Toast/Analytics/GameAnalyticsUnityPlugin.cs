using UnityEngine;

namespace Toast.Analytics
{
    public class GameAnalyticsUnityPlugin
    {
        public static GameAnalyticsUnityPlugin _instance;
        public GameAnalyticsUnityPluginController _controller;

        /// <summary>
        /// Created on the first read and kept in a public static field, which callers can also
        /// overwrite.
        /// </summary>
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
                // When unset, finds the scene's controller and calls its Awake, then returns
                // _controller rather than the found object. With no controller in the scene, the
                // cast yields null and the Awake call throws NullReferenceException.
                if (null == _controller)
                    ((GameAnalyticsUnityPluginController)UnityEngine.Object.FindObjectOfType(typeof(GameAnalyticsUnityPluginController))).Awake();
                return _controller;
            }

            set
            {
                if (_controller == value)
                    return;

                _controller = value;
            }
        }
    }
} // end of namespace Toast.Analytics
