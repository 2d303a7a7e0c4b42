/*
 * Drives Google Play Games services through Unity's Java bridge. Each helper attaches the current
 * thread to the JVM, reads the Achievements or Leaderboards static from
 * com.google.android.gms.games.Games, and obtains an API client. It then invokes the Java method
 * by name with that client as the first argument. Achievement and leaderboard screens are started
 * as intents on Unity's current activity. Which API client is used depends on the login type
 * reported by RENRELIACore.
 */
using System;
using UnityEngine;

namespace GarriNex
{
	public static class GoogleGameServices
	{
		private const string leaderboard_id = "ekjfnwkjenf";

		private static AndroidJavaClass GetGames()
		{
			// JNI calls only work on a thread attached to the Java VM, so each helper attaches
			// before touching Java classes.
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.google.android.gms.games.Games");
			return androidJavaClass;
		}

		public static AndroidJavaObject GetActivity()
		{
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// UnityPlayer.currentActivity is the Android activity hosting the Unity player, needed
			// to launch intents.
			AndroidJavaObject @static = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			return @static;
		}

		private static AndroidJavaObject GetAchivements()
		{
			AndroidJavaClass games = GoogleGameServices.GetGames();
			AndroidJavaObject @static = games.GetStatic<AndroidJavaObject>("Achievements");
			return @static;
		}

		private static AndroidJavaObject GetLeaderboards()
		{
			AndroidJavaClass games = GoogleGameServices.GetGames();
			AndroidJavaObject @static = games.GetStatic<AndroidJavaObject>("Leaderboards");
			return @static;
		}

		/// <summary>
		/// With a Google login the client comes from the RENRELIA Google helper; otherwise it comes from
		/// the app plugin.
		/// </summary>
		private static AndroidJavaObject GetApiClient()
		{
			int result = AndroidJNI.AttachCurrentThread();
			if (RENRELIACore.GetInstance().GetLoginType() == RENRELIACore.RENRELIALoginType.GOOGLE)
			{
				AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.toastgamenew.renrelia.google.RENRELIAGoogle");
				AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getGoogleGameHelper", new object[0]);
				return androidJavaObject.Call<AndroidJavaObject>("getApiClient", new object[0]);
			}
			// Any login type other than GOOGLE takes the client from the plugin's
			// GetGoogleApiClient.
			AndroidJavaObject plugin = AppControl.GetPlugin();
			return plugin.Call<AndroidJavaObject>("GetGoogleApiClient", new object[0]);
		}

		public static void ShowAchievementsUI()
		{
			AndroidJavaObject androidJavaObject = GoogleGameServices.GetAchivements().Call<AndroidJavaObject>("getAchievementsIntent", new object[]
			{
				GoogleGameServices.GetApiClient()
			});
			// The intent is started with request code 274, distinct from the 275 used for the
			// leaderboard screen.
			GoogleGameServices.GetActivity().Call("startActivityForResult", new object[]
			{
				androidJavaObject,
				274
			});
		}

		public static void ShowLeaderboardUI()
		{
			AndroidJavaObject androidJavaObject = GoogleGameServices.GetLeaderboards().Call<AndroidJavaObject>("getLeaderboardIntent", new object[]
			{
				GoogleGameServices.GetApiClient(),
				"ekjfnwkjenf"
			});
			GoogleGameServices.GetActivity().Call("startActivityForResult", new object[]
			{
				androidJavaObject,
				275
			});
		}

		public static void Leaderboard_SubmitScore(long score)
		{
			GoogleGameServices.GetLeaderboards().Call("submitScore", new object[]
			{
				GoogleGameServices.GetApiClient(),
				"ekjfnwkjenf",
				score
			});
		}

		public static void Achievement_Increment(string achievement_id, int step)
		{
			// Unlike Achievement_SetSteps, this has no connection check or try/catch, so Java
			// exceptions reach the caller.
			GoogleGameServices.GetAchivements().Call("increment", new object[]
			{
				GoogleGameServices.GetApiClient(),
				achievement_id,
				step
			});
		}

		public static void Achievement_SetSteps(string achievement_id, int step)
		{
			if (!RENRELIAControl.IsRealLaunchingZone())
			{
				Debug.Log("Achievement_SetSteps : " + achievement_id + " step:" + step);
			}
			// Zero or negative steps are ignored and sent nowhere.
			if (step <= 0)
			{
				return;
			}
			try
			{
				// setSteps is called only while the client reports isConnected. Any exception from
				// the bridge is caught and logged, so callers never see it.
				bool flag = GoogleGameServices.GetApiClient().Call<bool>("isConnected", new object[0]);
				if (flag)
				{
					GoogleGameServices.GetAchivements().Call("setSteps", new object[]
					{
						GoogleGameServices.GetApiClient(),
						achievement_id,
						step
					});
				}
			}
			catch (Exception ex)
			{
				CrittercismHelp.LogHandledException(ex);
				Debug.Log(ex);
			}
		}
	}
}
