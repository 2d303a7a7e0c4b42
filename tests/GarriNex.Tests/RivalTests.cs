using System;
using System.Collections;
using GarriNex.SandBox;
using RenreliaPlugin;
using TelteLor.MiniJSON;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>Rivals and PvP on the server stand-in: the bucket of opponents, the arena record and the ranking.</summary>
    public class RivalTests : IDisposable
    {
        readonly GameServer.Server server;

        public RivalTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            Platform.S.DeviceMemberNo = 4100000101L;
            new GameObject("AppControl").AddComponent<AppControl>();
            Assert.True(Ui.Until(() => AppControl.instance.IsServerLoginSuccess()));
        }

        public void Dispose() { server.Dispose(); }

        static IEnumerator Then(IEnumerator routine, Action done) { yield return routine; done(); }

        static void Run(Func<JsonDic, IEnumerator> routine)
        {
            JsonDic result = new JsonDic();
            bool done = false;
            HanoiPhase.instance.StartCoroutine(Then(routine(result), () => done = true));
            Assert.True(Ui.Until(() => done));
            Assert.Equal("ok", result.GetString("result"));
        }

        MercenaryOpponent[] LoadBucket()
        {
            Run(r => HanoiPhase.instance.SendReq<GA_MERCENARY_OPPONENTS.Response>(new GA_MERCENARY_OPPONENTS.Request(), r));
            return HanoiPhase.instance.GetGameData().GetMercenaryInfo().GetMercenaryBucket();
        }

        [Fact]
        public void TheBucketHoldsTheNearestLevelsUntilItsResetThenIsDrawnAgain()
        {
            MercenaryOpponent[] bucket = LoadBucket();
            GD_MERCENARY_INFO info = HanoiPhase.instance.GetGameData().GetMercenaryInfo();
            DateTime drawn = info.UpdateTime.GetValue();

            Assert.Equal(new[] { "Chan", "Dami", "Bora", "Eunji" }, Array.ConvertAll(bucket[..4], o => o.pc_data.NickName));
            Assert.Equal(4, bucket[0].opponent_level);
            Assert.Null(bucket[4].pc_data);
            Assert.Equal(60, GD_MERCENARY_INFO.NextUpdateTimeOffset_InMine());

            server.State.ClockOffset = TimeSpan.FromMinutes(59);
            LoadBucket();
            Assert.Equal(drawn, info.UpdateTime.GetValue());

            server.State.ClockOffset = TimeSpan.FromMinutes(61);
            LoadBucket();
            Assert.True(info.UpdateTime.GetValue() >= drawn.AddMinutes(60));
        }

        [Fact]
        public void TheArenaRanksByPointsAndTheRankingPageListsTheRanked()
        {
            Run(DS.GameServer.GetInstance().d_pvp_info);
            DS.UserArenaInfo arena = DS.GameServer.GetInstance().GetMyInfo().GetArena();
            Assert.Equal(2, arena.ranking);
            Assert.Equal(200.0 / 3, arena.toprate, 6);
            Assert.Equal(17, arena.battle_count);
            Assert.Equal(10, DS.GameConfig.GetInstance().get_exist("pvp_gold_to_change_attack_first"));
            int rp = A.ahb.kxx().sws().svf().rp;
            Run(r => A.ahb.kxx().lct("4100000102", "android", r));
            Assert.Equal(rp - 2, A.ahb.kxx().sws().svf().rp);
            Assert.Equal(18, arena.battle_count);
            long season = A.aws.scx().sbw;
            Assert.Equal(0, A.ahb.kxx().sws().sun().sgb);
            Run(DS.GameServer.GetInstance().d_pvp_change_first_attack);
            Assert.Equal(1, A.ahb.kxx().sws().sun().sgb);
            server.State.ClockOffset = TimeSpan.FromDays(7);
            Run(DS.GameServer.GetInstance().d_pvp_info);
            Assert.Equal(season + 1, A.aws.scx().sbw);

            Run(r => UserClientCore.instance.Game_Get_RankingData(1, r));
            Assert.Equal(3, PvpRanking.GetInstance().total_user_count);
            Assert.Equal("Bora", PvpRanking.GetInstance().GetRankingData(1)[0]._name);
            Assert.Equal(900, PvpRanking.GetInstance().GetRankingData(3)[0].Score);
            Assert.Null(PvpRanking.GetInstance().GetRankingData(4));
        }

        [Fact]
        public void TheEventSchedulesSplitIntoOpenAndClosedByTheServersClock()
        {
            Run(EventManager.GetInstance().LoadEventSchedules);
            EventScheduleInfo[] floors = EventManager.GetInstance().GetEventsByType(53);
            Assert.Equal(new[] { true, false }, Array.ConvertAll(floors, e => e.IsOpened()));

            EventScheduleInfo day = EventManager.GetInstance().GetEventsByType(51)[0];
            Assert.Contains((int)day.GetOpenTime().DayOfWeek, day.day_of_week.days);
            Assert.Equal(day.GetOpenTime().AddDays(1), day.event_schedule.close_time);
        }

        [Fact]
        public void ThePubsStepsOpenAtTheirLevelsAndTellTheLevelUntilThen()
        {
            Assert.Equal(5, A.ahb.kxx().sws().svf().qza());
            Assert.True(GD_TUTORIAL_STATE.instance.IsCompleted_Part2_Dungeon(GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.RIVAL_BUCKETS));
            Assert.Equal("", MainUI.UI_Tutorial.GetUnlockStageCondition(GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.RIVAL_BUCKETS));
            Assert.False(GD_TUTORIAL_STATE.instance.IsCompleted_Part2_Dungeon(GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.STAGE_PVP));
            Assert.Equal(TelteLor.UI.MultiLangTable.GetString("CONTENTS_OPEN_LEVEL", 8), MainUI.UI_Tutorial.GetUnlockStageCondition(GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.STAGE_PVP));
        }

        [Fact]
        public void ThePvpPresentationShowsTheCharactersNameAndLevelForAWhile()
        {
            Field.UI_PvP_Present present = Field.UI_PvP_Present.instance;
            present.Show();
            Assert.Equal("Areum", present.txt_name.text);
            Assert.Equal(TelteLor.UI.MultiLangTable.GetString("PVP_PRESENT_LEVEL", 5), present.txt_level.text);
            Assert.True(Ui.Until(() => !present.gameObject.activeSelf));
        }
    }
}
