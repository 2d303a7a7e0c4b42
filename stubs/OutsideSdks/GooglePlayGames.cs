// Stand-in for Google Play games on the device (com.google.android.gms.games.Games), the game's activity that holds its
// Google API client (com.unity3d.player.UnityPlayer.currentActivity) and the RENRELIA Google helper
// (com.toastgamenew.renrelia.google.RENRELIAGoogle): the signed-in player's achievements and leaderboard scores in memory,
// seeded from GooglePlayGames.json; each step count and score it takes is logged as a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace OutsideSdks
{
    public static class GooglePlayGames
    {
        public class Achievement
        {
            public string Id, Name;
            public int TotalSteps, CurrentSteps;
            public bool Unlocked { get { return CurrentSteps >= TotalSteps; } }
        }

        public class Intent
        {
            public string Action, Extra;
        }

        /// <summary>The player's achievements by id, best scores by leaderboard id, the screens the game opened.</summary>
        public static readonly Dictionary<string, Achievement> Achievements = new Dictionary<string, Achievement>();
        public static readonly Dictionary<string, long?> BestScores = new Dictionary<string, long?>();
        public static readonly List<KeyValuePair<Intent, int>> StartedActivities = new List<KeyValuePair<Intent, int>>();
        public static GoogleApiClient Client;

        public static void Install()
        {
            JsonElement seed;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "OutsideSdks", "GooglePlayGames.json"))))
                seed = doc.RootElement.Clone();
            Achievements.Clear();
            foreach (JsonElement a in seed.GetProperty("achievements").EnumerateArray())
                Achievements[a.GetProperty("id").GetString()] = new Achievement { Id = a.GetProperty("id").GetString(), Name = a.GetProperty("name").GetString(), TotalSteps = a.GetProperty("totalSteps").GetInt32() };
            BestScores.Clear();
            foreach (JsonElement l in seed.GetProperty("leaderboards").EnumerateArray()) BestScores[l.GetString()] = null;
            StartedActivities.Clear();
            Client = new GoogleApiClient { Connected = seed.GetProperty("signedIn").GetBoolean() };
            AndroidJava.Register("com.google.android.gms.games.Games", new Games());
            AndroidJava.Register("com.unity3d.player.UnityPlayer", new UnityPlayer());
            AndroidJava.Register("com.toastgamenew.renrelia.google.RENRELIAGoogle", new RENRELIAGoogle());
        }

        static Achievement Find(GoogleApiClient client, string id)
        {
            client.Check();
            if (Achievements.TryGetValue(id, out Achievement a)) return a;
            Debug.LogWarning("Play games: no achievement " + id);
            return null;
        }

        public class GoogleApiClient
        {
            public bool Connected;
            public bool isConnected() { return Connected; }

            internal void Check()
            {
                if (!Connected) throw new AndroidJavaException("java.lang.IllegalStateException: GoogleApiClient is not connected yet.");
            }
        }

        public class Games
        {
            public AchievementsApi Achievements = new AchievementsApi();
            public LeaderboardsApi Leaderboards = new LeaderboardsApi();
        }

        public class AchievementsApi
        {
            public Intent getAchievementsIntent(GoogleApiClient client)
            {
                client.Check();
                return new Intent { Action = "com.google.android.gms.games.VIEW_ACHIEVEMENTS" };
            }

            public void increment(GoogleApiClient client, string id, int numSteps)
            {
                Achievement a = Find(client, id);
                if (a != null) Log(id, a.CurrentSteps = Math.Min(a.TotalSteps, a.CurrentSteps + numSteps), a);
            }

            /// <summary>Steps only grow: a lower count leaves the achievement as it is.</summary>
            public void setSteps(GoogleApiClient client, string id, int numSteps)
            {
                Achievement a = Find(client, id);
                if (a != null) Log(id, a.CurrentSteps = Math.Min(a.TotalSteps, Math.Max(a.CurrentSteps, numSteps)), a);
            }

            static void Log(string id, int steps, Achievement a) { Console.WriteLine("[play games] achievement " + id + " " + steps + "/" + a.TotalSteps); }
        }

        public class LeaderboardsApi
        {
            public Intent getLeaderboardIntent(GoogleApiClient client, string leaderboardId)
            {
                client.Check();
                return new Intent { Action = "com.google.android.gms.games.VIEW_LEADERBOARD_SCORES", Extra = leaderboardId };
            }

            /// <summary>The leaderboard keeps the player's best (highest) score.</summary>
            public void submitScore(GoogleApiClient client, string leaderboardId, long score)
            {
                // Every leaderboard here keeps the highest score submitted. In Play Games, a
                // leaderboard can instead be set so that a smaller score is better, and then it
                // keeps the lowest.
                client.Check();
                if (!BestScores.TryGetValue(leaderboardId, out long? best)) Debug.LogWarning("Play games: no leaderboard " + leaderboardId);
                else if (best == null || score > best) BestScores[leaderboardId] = score;
                Console.WriteLine("[play games] leaderboard " + leaderboardId + " score " + score);
            }
        }

        public class UnityPlayer
        {
            public Activity currentActivity = new Activity();
        }

        public class Activity
        {
            public GoogleApiClient GetGoogleApiClient() { return Client; }
            /// <summary>
            /// This only records the intent and request code: no screen opens and no result ever
            /// comes back. On Android, startActivityForResult starts the activity and later
            /// delivers its result to onActivityResult.
            /// </summary>
            public void startActivityForResult(Intent intent, int requestCode) { StartedActivities.Add(new KeyValuePair<Intent, int>(intent, requestCode)); }
        }

        public class RENRELIAGoogle
        {
            public GameHelper getGoogleGameHelper() { return new GameHelper(); }
        }

        public class GameHelper
        {
            public GoogleApiClient getApiClient() { return Client; }
        }
    }
}
