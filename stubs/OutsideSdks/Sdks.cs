// Stand-in for the outside SDKs' Android sides: registers each Java class the scripts call (see the files beside this one).
using UnityEngine;

namespace OutsideSdks
{
    public static class Sdks
    {
        /// <summary>Fresh state for every SDK, and each of their Java classes registered with the engine's Java registry.</summary>
        public static void Install()
        {
            AndroidJava.Register(GameAnalytics.Name, GameAnalytics.Fresh());
            AndroidJava.Register(LogNCrash.Name, LogNCrash.Fresh());
            GooglePlayGames.Install();
            CustomWebView.Install();
        }
    }
}
