// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityAchievement
// (the game's achievements and which of them each member has achieved).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace RenreliaPlugin
{
    public partial class State
    {
        public readonly List<RenreliaUnityAchievement.Achievement> AchievementDefs = Platform.Seed("Achievements.json").GetProperty("achievements")
            .Deserialize<List<RenreliaUnityAchievement.Achievement>>(new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true });
        /// <summary>The achievement ids each member has achieved, by member no.</summary>
        public readonly Dictionary<long, HashSet<string>> Achieved = RenreliaUnityAchievement.SeedAchieved();
    }

    public class RenreliaUnityAchievement
    {
        const int NOT_LOGGED_IN = 1, INVALID = 4099;
        static State S { get { return Platform.S; } }

        public class Achievement
        {
            public string Id, Title, Detail, AchievedIconUrl, UnachievedIconUrl;
            public int Score;
        }

        /// <summary>An achievement as one member sees it, handed out by handle.</summary>
        class View
        {
            public Achievement Def;
            public bool Achieved;
        }

        public static Dictionary<long, HashSet<string>> SeedAchieved()
        {
            Dictionary<long, HashSet<string>> achieved = new Dictionary<long, HashSet<string>>();
            foreach (JsonElement e in Platform.Seed("Achievements.json").GetProperty("achieved").EnumerateArray())
                achieved[e.GetProperty("memberNo").GetInt64()] = new HashSet<string>(e.GetProperty("ids").EnumerateArray().Select(x => x.GetString()));
            return achieved;
        }

        public string renreliaGetAchievementId(int achievementNum) { return Get(achievementNum).Def.Id; }
        public string renreliaGetAchievementTitle(int achievementNum) { return Get(achievementNum).Def.Title; }
        public string renreliaGetAchievementDetail(int achievementNum) { return Get(achievementNum).Def.Detail; }
        public int renreliaGetAchievementScore(int achievementNum) { return Get(achievementNum).Def.Score; }
        public string renreliaGetAchievedIconUrl(int achievementNum) { return Get(achievementNum).Def.AchievedIconUrl; }
        public string renreliaGetUnachievedIconUrl(int achievementNum) { return Get(achievementNum).Def.UnachievedIconUrl; }
        public bool renreliaIsAchieved(int achievementNum) { return Get(achievementNum).Achieved; }

        static View Get(int handle)
        {
            return S.Get<View>(handle) ?? throw new AndroidJavaException("java.lang.NullPointerException: no achievement object " + handle);
        }

        /// <summary>All achievements with the member's achieved flags, and the totals of all and of the achieved ones.</summary>
        public void renreliaLoadAchievements(int gameNo, long memberNo, int handle)
        {
            string error = Refuse(gameNo, memberNo, out int code);
            List<View> views = error != null ? new List<View>() : S.AchievementDefs.Select(a => new View { Def = a, Achieved = Has(memberNo, a.Id) }).ToList();
            List<View> done = views.Where(v => v.Achieved).ToList();
            Platform.Callback("RENRELIALoadAchievementsCB", "OnAchievementsLoad", handle, new Msg().List(views, (m, v) => m.Int(S.Keep(v)))
                .Int(views.Sum(v => v.Def.Score)).Int(views.Count).Int(done.Sum(v => v.Def.Score)).Int(done.Count).Result(code, error));
        }

        public void renreliaLoadAchievedInfo(int gameNo, long memberNo, int handle)
        {
            string error = Refuse(gameNo, memberNo, out int code);
            List<Achievement> done = error != null ? new List<Achievement>() : S.AchievementDefs.Where(a => Has(memberNo, a.Id)).ToList();
            Platform.Callback("RENRELIALoadAchievedInfoCB", "OnAchievedInfoLoad", handle, new Msg().Int(done.Sum(a => a.Score)).Int(done.Count).Result(code, error));
        }

        /// <summary>The signed-in member achieves it; achieving it again changes nothing.</summary>
        public void renreliaReportAchievement(string achievementId, int handle)
        {
            int code = S.LoggedIn == null ? NOT_LOGGED_IN : S.AchievementDefs.Any(a => a.Id == achievementId) ? 0 : INVALID;
            if (code == 0)
            {
                if (!S.Achieved.TryGetValue(S.LoggedIn.MemberNo, out HashSet<string> ids)) S.Achieved[S.LoggedIn.MemberNo] = ids = new HashSet<string>();
                ids.Add(achievementId);
            }
            Platform.Callback("RENRELIAReportAchievementCB", "OnAchievementReport", handle,
                new Msg().Result(code, code == NOT_LOGGED_IN ? "Not logged in" : code == INVALID ? "Unknown achievement " + achievementId : ""));
        }

        static bool Has(long memberNo, string id) { return S.Achieved.TryGetValue(memberNo, out HashSet<string> ids) && ids.Contains(id); }

        static string Refuse(int gameNo, long memberNo, out int code)
        {
            code = S.LoggedIn == null ? NOT_LOGGED_IN : gameNo != S.GameNo || S.FindMember(memberNo) == null ? INVALID : 0;
            return code == NOT_LOGGED_IN ? "Not logged in" : code == INVALID ? (gameNo != S.GameNo ? "Unknown game " + gameNo : "Unknown member " + memberNo) : null;
        }
    }
}
