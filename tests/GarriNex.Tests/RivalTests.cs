using System;
using System.Collections;
using GarriNex.SandBox;
using RenreliaPlugin;
using TelteLor.MiniJSON;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>Rivals: the bucket of opponents from the server stand-in.</summary>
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

        MercenaryOpponent[] LoadBucket()
        {
            JsonDic result = new JsonDic();
            bool done = false;
            HanoiPhase.instance.StartCoroutine(Then(HanoiPhase.instance.SendReq<GA_MERCENARY_OPPONENTS.Response>(new GA_MERCENARY_OPPONENTS.Request(), result), () => done = true));
            Assert.True(Ui.Until(() => done));
            Assert.Equal("ok", result.GetString("result"));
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
    }
}
