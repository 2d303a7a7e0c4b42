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
            Sdk.StartTown(server);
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
            // The header, read before the bucket loads: the user's name and the login's sponsor.
            Assert.Equal(("Areum", "용병단장 카일"), (rival.bucket_list.pc_name.text, rival.bucket_list.sponsor_name.text));
            Assert.True(Ui.Until(() => rival.gameObject.activeSelf && !rival.bucket_list.loading.gameObject.activeSelf));
            UI_Rival_BucketList_Item[] rows = rival.bucket_list.GetComponentsInChildren<UI_Rival_BucketList_Item>().Where(i => i.gameObject.activeSelf).ToArray();
            // The bucket's five slots: four rivals nearest the user's level, each under its sponsor npc in turn, and one waiting.
            Assert.Equal(new[] { "Chan", "Dami", "Bora", "Eunji", null }, rows.Select(r => r.Data.pc_data?.NickName));
            Assert.Equal(("Lv.4", MultiLangTable.GetString("RIVAL_MATCHED_PC_NAME_BASE", "용병 리나")), (rows[0].txt_level.text, rows[1].txt_name.text));
            Assert.Equal(MultiLangTable.GetString("MERCENARY_WAIT_FOR_ENEMY"), rows[4].txt_name.text);

            // A rival's row opens its deck, whose challenge button opens the pick for that rival; its start enters the arena against it.
            Engine.Step(20);
            Tap(rows[0]);
            Assert.True(rows[0].desc.gameObject.activeSelf);
            Tap(rows[0].desc.btn_challenge);
            Engine.Step(20);
            Tap(UI_Stage_Deck_Select.instance.btn_start);
            Assert.True(Ui.Until(() => Field.FieldControl.instance != null));
            A.BattleContext context = A.GameServerClient.GetInstance().GetSession().GetBattleContext();
            Assert.Equal((rows[0].Data, rows[0].Data.pc_data, 1501011), (context.battle_entry.mercenary_opponent, context.opponent_character, context.map.ref_id));

            // Won (the rival's character left at 1 hp): Chan's level 4 pays the band of level 1, 1000 gold, which the rival result shows.
            int gold = server.State.Accounts["4100000101:android"].Gold;
            Assert.True(Ui.Until(() =>
            {
                if (Field.FieldControl.instance.GetStep() == Field.FieldControl.Step.SelectSkill)
                {
                    Field.FieldControl.instance.GetOpponentPC().char_data.cur_hp = 1;
                    Tap(Field.UI_SelectSkill.instance.pc_icons[0]);
                    Engine.Step(20);
                }
                return Field.UI_BattleResult_Rival.instance != null && Field.UI_BattleResult_Rival.instance.CurrentStep == Field.UI_BattleResult_Rival.Step.Control;
            }, 120000));
            Assert.Equal((gold + 1000, 1000L), (server.State.Accounts["4100000101:android"].Gold, context.gold));
            Assert.Equal(MultiLangTable.GetString("BATTLE_RESULT_WIN"), Field.UI_BattleResult_Rival.instance.txt_result_title.text);
            Assert.Equal((MultiLangTable.GetString("RIVAL_NPC_SPEECH_WIN"), MultiLangTable.GetString("RIVAL_NPC_SPEECH_DEFEAT")), (Field.UI_BattleResult_Rival.instance.sponsor.message.text, Field.UI_BattleResult_Rival.instance.matched.message.text));

            // The Pub's button goes back to the rival screen: the rival beaten, the sponsor's level one up.
            Tap(Field.UI_BattleResult_Rival.instance.btn_pub);
            Assert.True(Ui.Until(() => Field.FieldControl.instance == null && UI_Rival.IsShowed() && !UI_Rival.instance.bucket_list.loading.gameObject.activeSelf));
            Assert.Equal(1, A.GameServerClient.GetInstance().GetSession().mercenary.level);
            Assert.Equal(1, HanoiPhase.instance.GetGameData().GetMercenaryInfo().GetMercenaryBucket()[0].is_victory);
        }

        [Fact]
        public void ThePvpLobbyOpensOnTheLoginsSettings()
        {
            UI_PvP.instance.Show();
            Assert.Equal(("2", "10"), (UI_PvP.instance.txt_energy.text, UI_PvP.instance.txt_first_attack_cost.text));
        }

        [Fact]
        public void TheResetCountdownAtZeroShowsNoWaitAndDrawsTheBucketAgain()
        {
            UI_Rival rival = UI_Rival.instance;
            rival.Show();
            Assert.True(Ui.Until(() => !rival.bucket_list.loading.gameObject.activeSelf));
            GD_MERCENARY_INFO info = HanoiPhase.instance.GetGameData().GetMercenaryInfo();
            DateTime drawn = info.UpdateTime.GetValue();

            // A second before the reset on the server's clock, a forced reload keeps the bucket and
            // brings that clock; the reload at zero finds the server past the reset.
            server.State.ClockOffset = TimeSpan.FromMinutes(60) - TimeSpan.FromSeconds(1);
            rival.bucket_list.LoadBucketData(true);
            Assert.True(Ui.Until(() => !rival.bucket_list.loading.gameObject.activeSelf));
            server.State.ClockOffset = TimeSpan.FromMinutes(61);
            bool zero = false;
            Assert.True(Ui.Until(() =>
            {
                zero |= rival.bucket_list.txt_remain_time.text == MultiLangTable.GetString("RIVAL_RESET_DESC", "00:00:00");
                return info.UpdateTime.GetValue() > drawn;
            }));
            Assert.True(zero);
            Assert.True(info.UpdateTime.GetValue() >= drawn.AddMinutes(60));
        }
    }
}
