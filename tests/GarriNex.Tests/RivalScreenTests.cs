using System;
using System.Linq;
using GarriNex.MainUI;
using RenreliaPlugin;
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The Pub's hub from its building, to the rival screen with the server's rival bucket.</summary>
    public class RivalScreenTests : IDisposable
    {
        readonly GameServer.Server server;

        public RivalScreenTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            Platform.S.DeviceMemberNo = 4100000101L;
            new GameObject("AppControl").AddComponent<AppControl>();
            Assert.True(Ui.Until(() => MainControl.instance != null && AppControl.instance.IsServerLoginSuccess()));
            Engine.Step(2);
        }

        public void Dispose()
        {
            server.Dispose();
            TelteLor.InputModule.layer = 0;
        }

        static void Tap(Component c) { Ui.Tap(c.transform.position); }

        [Fact]
        public void ThePubsBuildingOpensTheHubWhoseRivalButtonListsTheServersBucket()
        {
            BgManager.instance.MoveToTarget(SectionPos.Pub);
            Engine.Step(30);
            Tap(BgManager.instance.col_pvp);
            UI_SelectPubBattle hub = UI_SelectPubBattle.instance;
            Assert.True(Ui.Until(() => hub.gameObject.activeSelf));
            Tap(hub.btnRival);
            UI_Rival rival = UI_Rival.instance;
            Assert.True(Ui.Until(() => rival.gameObject.activeSelf && !rival.bucket_list.loading.gameObject.activeSelf));
            UI_Rival_BucketList_Item[] rows = rival.bucket_list.GetComponentsInChildren<UI_Rival_BucketList_Item>().Where(i => i.gameObject.activeSelf).ToArray();
            // The bucket's five slots: four rivals nearest the user's level, each under its sponsor npc in turn, and one waiting.
            Assert.Equal(new[] { "Chan", "Dami", "Bora", "Eunji", null }, rows.Select(r => r.Data.pc_data?.NickName));
            Assert.Equal(("Lv.4", MultiLangTable.GetString("RIVAL_MATCHED_PC_NAME_BASE", "용병 리나")), (rows[0].txt_level.text, rows[1].txt_name.text));
            Assert.Equal(MultiLangTable.GetString("MERCENARY_WAIT_FOR_ENEMY"), rows[4].txt_name.text);

            // A rival's row opens its deck; the pick for that rival (its challenge button's call) starts a battle in the arena against it.
            Tap(rows[2]);
            Assert.True(rows[2].desc.gameObject.activeSelf);
            UI_Stage_Deck_Select pick = UI_Stage_Deck_Select.instance;
            pick.ShowRivalBattle(CD_PVP_RULE.Mercenary, rows[2].Data);
            Tap(pick.btn_start);
            Assert.True(Ui.Until(() => Field.FieldControl.instance != null));
            A.ass context = A.ahb.kxx().sws().kcs();
            Assert.Equal((rows[2].Data, rows[2].Data.pc_data, 1501011), (context.jod.mercenary_opponent, context.jnt, context.jnn.ref_id));
        }
    }
}
