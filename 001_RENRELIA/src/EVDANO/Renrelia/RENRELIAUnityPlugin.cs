using System;
using UnityEngine;

namespace EVDANO.Renrelia
{
    /// <summary>
    /// Static settings shared by the plugin. The setters do no validation, and unset values keep
    /// their zero defaults: null strings, 0, and enum value 0.
    /// </summary>
    public class RENRELIAUnityPlugin
    {
        /// <summary>
        /// C# object name that will receive messages from native manager system.
        /// </summary>
        public static string ObjectName { get; set; }

        /// <summary>
        /// Fixed string compiled into this build; it is not read from the native library.
        /// </summary>
        public static string Version
        {
            get
            {
                return "2.39.0";
            }
        }

        public static int GameNo { get; set; }

        public static string GameId { get; set; }

        public static string GameVersion { get; set; }

        public static RENRELIALaunchingZoneType LaunchingZone { get; set; }

        /// <summary>
        /// Setting this does not change RENRELIALog.LogLevel, which is what RENRELIALog checks.
        /// </summary>
        public static LogLevelType LogLevel { get; set; }

        /// <summary>
        /// Use UI to present version update information.
        /// </summary>
        public static bool UseUiForVersionCheck { get; set; }

        /// <summary>
        /// Use UI to present message about game status.
        ///  (ex : Game is not prepared.)
        /// </summary>
        public static bool UseUiForWelcomeMessage { get; set; }

        /// <summary>
        /// Use UI to present server check information.
        /// </summary>
        public static bool UseUiForMaintenance { get; set; }
    }
}
