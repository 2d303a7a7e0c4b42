using System;
using System.Collections;
using System.Linq;
using A;
using GarriNex.MainUI;
using RenreliaPlugin;
using TelteLor.MiniJSON;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The character's items after the boot, and the item requests on the server stand-in.</summary>
    public class ItemTests : IDisposable
    {
        readonly GameServer.Server server;

        public ItemTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            Platform.S.DeviceMemberNo = 4100000101L;
            new GameObject("AppControl").AddComponent<AppControl>();
            Assert.True(Ui.Until(() => MainControl.instance != null && AppControl.instance.IsServerLoginSuccess()));
            Engine.Step(2);
        }

        public void Dispose() { server.Dispose(); }

        static atb Inventory { get { return MainControl.instance.GetCharModel().char_data.tgo(); } }

        static JsonDic Run(Func<JsonDic, IEnumerator> routine)
        {
            JsonDic result = new JsonDic();
            bool done = false;
            ahb.kxx().StartCoroutine(Then(routine(result), () => done = true));
            Assert.True(Ui.Until(() => done));
            return result;
        }

        static IEnumerator Then(IEnumerator routine, Action done)
        {
            yield return routine;
            done();
        }

        [Fact]
        public void EquipReplacesTheSlotsItemAndUnequipEmptiesIt()
        {
            Assert.Equal(11, Inventory.tfc().Length);
            Assert.Equal(101, Inventory.tes()[1].juj());
            int revision = Inventory.revision;

            Assert.Equal("ok", Run(r => ahb.kxx().kye(111L, r)).GetString("result"));
            Assert.Equal(111, Inventory.tes()[1].juj());
            Assert.Equal(2, Inventory.tes()[1].GetEnhanceCount());
            Assert.True(Inventory.revision > revision);

            Assert.Equal("ok", Run(r => ahb.kxx().kyk(111L, r)).GetString("result"));
            Assert.Empty(Inventory.tes());
            Assert.Empty(server.State.Accounts["4100000101:android"].Pcs[0].Data["equip_slots"].AsArray());
        }

        [Fact]
        public void EquipOfAnotherClassesItemIsRefused()
        {
            Assert.Equal("not for this class", Run(r => ahb.kxx().kye(102L, r)).GetString("result"));
            Assert.Equal(101, Inventory.tes()[1].juj());
        }
    }
}
