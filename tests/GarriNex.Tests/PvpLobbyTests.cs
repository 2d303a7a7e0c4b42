/*
 * Drives the PvP lobby through its UI against an in-process GameServer seeded from Seed.json. The
 * constructor boots the SDK, starts the server, serves assets and enters town. It then runs
 * LoadArena on HanoiPhase's coroutine runner and waits for the d_pvp_info request, so every test
 * starts with the arena data loaded. Tests act only through Ui.Tap, Ui.Drag and Engine.Step, and
 * wait with Ui.Until. They then compare widget text with server.State accounts keyed
 * "accountId:platform", and several tests edit that state directly. A wait on
 * TelteLor.InputModule.layer equal to a button's input_layer marks the moment that screen accepts
 * taps again.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.Json.Nodes;
using GarriNex.MainUI;
using RenreliaPlugin;
using TelteLor.MiniJSON;
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The PvP lobby on the server stand-in: a ranked player's deck, the season's rewards, and the way into the arena.</summary>
    public class PvpLobbyTests : IDisposable
    {
        /// <summary>
        /// One server per test instance. Dispose stops it, and one test disposes it early so that
        /// the lobby's requests fail.
        /// </summary>
        readonly GameServer.Server server;

        public PvpLobbyTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            Sdk.ServeAssets(server);
            Sdk.StartTown(server);
            bool done = false;
            // done runs only after the yielded d_pvp_info coroutine has finished, so the flag
            // marks the end of the arena load.
            HanoiPhase.instance.StartCoroutine(LoadArena(() => done = true));
            // Ui.Until returns false if the condition never holds, so construction fails when the
            // arena does not load.
            Assert.True(Ui.Until(() => done));
        }

        public void Dispose() { server.Dispose(); }

        static IEnumerator LoadArena(Action done) { yield return DS.GameServer.GetInstance().d_pvp_info(new JsonDic()); done(); }

        [Fact]
        public void TheStartMatchesTheNearestPointsAndEntersTheArenaAgainstThatDeck()
        {
            UI_Stage_Deck_Select pick = UI_Stage_Deck_Select.instance;
            pick.ShowPvpBattle(DS.NetworkProtocol.PVP, string.Empty, string.Empty);
            // The label reads the match cost over the character's rp. With rp 5 it shows 2/5; the
            // next test's rp 1 gives 2/1.
            Assert.Equal("2/5", pick.txt_energy.text);
            Ui.Tap(pick.btn_start.transform.position);
            // From this direct pick, tapping start enters the field with no lobby in between.
            Assert.True(Ui.Until(() => Field.FieldControl.instance != null));

            // 1200 points: Bora (1500) and Chan (900) are as near, Bora is the earlier user.
            Field.AVA_PVPGateway gateway = UI_PvP.instance.GetNextGateway();
            Assert.Equal(("Bora", 7), (gateway.nickname, (int)gateway.pc.GetLevel()));
            // The guardians are compared in deck order.
            Assert.Equal(new[] { 800002, 800003 }, gateway.guardians.ConvertAll(g => g.ref_id).ToArray());
            A.BattleContext context = A.GameServerClient.GetInstance().GetSession().GetBattleContext();
            // The context names the same opponent character as the gateway, and an account id
            // whose server key is "4100000102:android".
            Assert.Equal((A.OfflineGameMode.PVP, gateway.pc, "4100000102"), (context.game_mode, context.opponent_character, context.battle_entry.account_id));
        }

        [Fact]
        public void WithLessRpThanAMatchCostsThePicksStartIsRefusedAndThePickStaysOpen()
        {
            // An rp of 1 is below the match cost of 2 shown on the label.
            A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter().SetRp(1);
            UI_Stage_Deck_Select pick = UI_Stage_Deck_Select.instance;
            pick.ShowPvpBattle(DS.NetworkProtocol.PVP, string.Empty, string.Empty);
            Assert.Equal("2/1", pick.txt_energy.text);
            Ui.Tap(pick.btn_start.transform.position);
            Assert.Equal(MultiLangTable.GetString("POPUP_ENERGY_SHORT_DESCRIPTION"), Popup.UI_Popup.instance.txt_message.text);
            // The refusal leaves both the pick and the popup open.
            Assert.True(pick.gameObject.activeSelf && Popup.UI_Popup.instance.gameObject.activeSelf);
        }

        [Fact]
        public void ABattleFromTheLobbyIsFoughtOnTheFieldAndItsWinRaisesTheRankBackInTheLobby()
        {
            UI_PvP.instance.Show();
            // The lobby's record and ranking loaded: its layer takes taps again.
            Assert.True(Ui.Until(() => UI_PvP.instance.txt_rank.text == "2" && TelteLor.InputModule.layer == UI_PvP.instance.btn_start_battle.input_layer));
            Ui.Tap(UI_PvP.instance.btn_start_battle.transform.position);
            // These frames let the deck pick open before its start button is tapped.
            Engine.Step(20);
            Ui.Tap(UI_Stage_Deck_Select.instance.btn_start.transform.position);
            Assert.True(Ui.Until(() => Field.FieldControl.instance != null));
            // Bora, the first, falls to 1210 points: the win's 30 put the user (1200) first.
            server.State.Accounts["4100000102:android"].Pvp["point"] = 1210;
            // On each of the user's skill turns the opponent is set to 1 hp and the first icon is
            // tapped, so the user's first hit wins. The wait ends only once the field is gone and
            // the lobby shows rank 1 again.
            Assert.True(Ui.Until(() =>
            {
                if (Field.FieldControl.instance != null && Field.FieldControl.instance.GetStep() == Field.FieldControl.Step.SelectSkill)
                {
                    Field.FieldControl.instance.GetOpponentPC().char_data.cur_hp = 1;
                    Ui.Tap(Field.UI_SelectSkill.instance.pc_icons[0].transform.position);
                    Engine.Step(20);
                }
                return Field.FieldControl.instance == null && UI_PvP.IsVisible() && UI_PvP.instance.txt_rank.text == "1";
            }, 120000));
            // The win's 30 points take the user from 1200 to 1230, and the win and successive
            // counts each rise to their new values.
            Assert.Equal((1230, 13, 4), ((int)server.State.Accounts["4100000101:android"].Pvp["point"], (int)server.State.Accounts["4100000101:android"].Pvp["win"], (int)server.State.Accounts["4100000101:android"].Pvp["successive"]));
            // The lobby's record text is formatted from the server's win and loss counts, 13 and
            // 5.
            Assert.Equal(MultiLangTable.GetString("PVP_WIN_LOSE", "13", "5"), UI_PvP.instance.txt_win.text);
        }

        [Fact]
        public void TheFirstAttackIsPaidInGold()
        {
            // The user's own server account; its gold and cash are read after the purchase.
            GameServer.Account me = server.State.Accounts["4100000101:android"];
            UI_PvP.instance.Show();
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == UI_PvP.instance.btn_first_attack.input_layer));
            Ui.Tap(UI_PvP.instance.btn_first_attack.transform.position);
            // The first-attack marker shows once the purchase is answered.
            Assert.True(Ui.Until(() => UI_PvP.instance.tr_first_attack.gameObject.activeSelf));
            // Gold alone pays: the server and the session agree on 990, and cash stays at 100.
            Assert.Equal((990, 100L, 990), (me.Gold, me.Cash, A.GameServerClient.GetInstance().GetSession().gold));
        }

        [Fact]
        public void TheRankingBoardPagesFiftyRankersAtATimeAndEndsAtRank200()
        {
            // 220 more ranked players, 2000 points down, all above the seed's three.
            JsonObject chan = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "GameServer", "Seed.json")))["accounts"][2].AsObject();
            for (int i = 0; i < 220; i++)
            {
                // Each copy must be a separate clone, because a System.Text.Json node can belong
                // to only one parent.
                JsonObject seed = chan.DeepClone().AsObject();
                // Distinct account ids and uids give each copy its own Key in the accounts map.
                seed["account_id"] = "r" + i;
                seed["user_uid"] = 5000 + i;
                GameServer.Account a = new GameServer.Account(server.State, seed);
                // Points run from 2000 down to 1781 (2000 − 219), all above the seed's 1500, so
                // the seeded accounts fall to ranks 221 to 223.
                a.Pvp = new JsonObject { ["point"] = 2000 - i, ["win"] = 0, ["lose"] = 0, ["successive"] = 0, ["battle_count"] = 0, ["reward"] = 0 };
                server.State.Accounts[a.Key] = a;
            }
            UI_PvP.instance.Show();
            UI_PvP_Ranking board = UI_PvP.instance.root_ranking;
            // Only active items count as rows; inactive ones are ignored.
            Func<UI_PvP_Ranking_Item[]> rows = () => board.GetComponentsInChildren<UI_PvP_Ranking_Item>().Where(r => r.gameObject.activeSelf).ToArray();
            // The first page is complete when 50 rows are active and the board has stopped
            // updating.
            Assert.True(Ui.Until(() => rows().Length == 50 && !board.IsUpdating()));
            Assert.Equal(("1", "50"), (rows()[0].ranking.text, rows()[49].ranking.text));
            // Scrolled past its end, the board loads the next page from the last rank read; rank 200 ends the list, and it stays.
            Func<string> span = () => rows()[0].ranking.text + ".." + rows()[rows().Length - 1].ranking.text;
            // Each page holds 50 rows and starts at the last rank already read: 50 to 99, 99 to
            // 148, then 148 to 197. The next page stops at 200, and a further drag leaves 197 to
            // 200, so the 223 ranked accounts never show past rank 200.
            foreach (string expected in new[] { "50..99", "99..148", "148..197", "197..200", "197..200" })
            {
                Engine.Step(200);
                Vector3 p = board.clipper.transform.position;
                // An upward drag of 60 units in 6 steps scrolls the list past its end, which
                // triggers the next page.
                Ui.Drag(p, p + Vector3.up * 60, 6);
                Assert.True(Ui.Until(() => !board.IsUpdating()));
                // These extra frames let the rows take the loaded page before the span is read.
                Engine.Step(5);
                Assert.Equal(expected, span());
            }
        }

        [Fact]
        public void WithTheServerUnreachedTheLobbysLoadingGoesAndTheErrorIsTold()
        {
            // Stopping the server before Show makes every lobby request fail.
            server.Dispose();
            UI_PvP.instance.Show();
            // The loading indicator must be hidden within the limit rather than left spinning.
            Assert.True(Ui.Until(() => !UI_PvP.instance.loading.gameObject.activeSelf, 5000));
            Assert.True(Popup.UI_Popup.instance.gameObject.activeSelf);
        }

        [Fact]
        public void ARankersDeckAndTheUsersRewardsShowTheServersRecords()
        {
            UI_PvP pvp = UI_PvP.instance;
            pvp.gameObject.SetActive(true);
            pvp.ShowDeckInfo("4100000102", "android", 2);
            Assert.True(Ui.Until(() => pvp.deck_info.root_guardian_info.gameObject.activeSelf));
            // The score is formatted with a thousands separator, so 1500 shows as "1,500".
            Assert.Equal(("Bora", "Lv.7", "1,500"), (pvp.deck_info.txt_name.text, pvp.deck_info.txt_level.text, pvp.deck_info.txt_score.text));

            // Rank 2 of 3 with 17 battles: the band of ranks 2 to 3, and that of 10 battles joined.
            UI_Challenge_Reward.instance.Show(UI_Challenge_Reward.RewardType.PvP);
            Assert.Equal(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_2", 2, 3), UI_Challenge_Reward.instance.txt_ranks[0].text);
            Assert.Equal(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_JOIN_COUNT", 10), UI_Challenge_Reward.instance.txt_ranks[1].text);
            // The reward texts follow the same order as the two bands above.
            Assert.Equal(("300", "30"), (UI_Challenge_Reward.instance.txt_rewards[0].text, UI_Challenge_Reward.instance.txt_rewards[1].text));
        }

        [Fact]
        public void TheRevengeTabListsThePlayersWhoAttackedTheUser()
        {
            // Chan (900 points) attacked the user.
            server.State.Accounts["4100000101:android"].PvpAttackers.Add("4100000103:android");
            UI_PvP pvp = UI_PvP.instance;
            pvp.Show();
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == pvp.btn_start_battle.input_layer && !pvp.root_ranking.IsUpdating()));
            // tabs[1] switches to the revenge list and hides the ranking root.
            Ui.Tap(pvp.tabs[1].transform.position);
            // The attacker is found by the score its row shows.
            Assert.True(Ui.Until(() => pvp.root_revenge.GetComponentsInChildren<UI_PvP_Ranking_Item>().Any(r => r.score.text == "900")));
            Assert.False(pvp.root_ranking.gameObject.activeSelf);
        }

        [Fact]
        public void ARankersMemberViewShowsTheCharacterAndTheGuardiansOfTheServer()
        {
            // The ranking's first row, Bora: its info button shows the deck, the deck's member button the member view.
            UI_PvP pvp = UI_PvP.instance;
            pvp.Show();
            Assert.True(Ui.Until(() => pvp.txt_rank.text == "2" && TelteLor.InputModule.layer == pvp.btn_start_battle.input_layer && !pvp.root_ranking.IsUpdating()));
            // The row is chosen by its rank text, among active rows only.
            Ui.Tap(pvp.root_ranking.GetComponentsInChildren<UI_PvP_Ranking_Item>().First(r => r.gameObject.activeSelf && r.ranking.text == "1").btn_info.transform.position);
            Assert.True(Ui.Until(() => pvp.deck_info.root_guardian_info.gameObject.activeSelf));
            UI_MemberView member = pvp.deck_info.member_view;
            Ui.Tap(pvp.deck_info.btn_member.transform.position);
            // Level and name are passed as one argument, "7 Bora", to the format string.
            Assert.Equal(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", "7 Bora"), member.txt_pc_lv_name.text);

            // Bora's character first: its model, the armor it wears in the armor slot, its chosen skill.
            UI_MemberModelInfoView info = member.char_model_view;
            // The model has loaded once the character pivot holds exactly one child.
            Assert.True(Ui.Until(() => info.model_viewer.stand_pivot_char.childCount == 1));
            Assert.Equal((4002, 200002, "55"), (info.equiped_slots[1].game_item.item_ref_id, info.skill_slots[0].skill_data.ref_id, info.info_character.attack.text));

            // Its first guardian: the model in the character's place, its level, the rune it wears.
            Ui.Tap(member.guardian_board.slots[0].transform.position);
            // The guardian's model replaces the character's: its pivot gains a child while the
            // character pivot empties.
            Assert.True(Ui.Until(() => info.model_viewer.stand_pivot_guardian.childCount == 1 && info.model_viewer.stand_pivot_char.childCount == 0));
            Assert.Equal(("guardian_800002(Clone)", "Lv.5"), (info.model_viewer.stand_pivot_guardian.GetChild(0).name, info.info_guardian.txt_level.text));
            // For a guardian, slot 0 holds the rune.
            Assert.Equal(5003, info.equiped_slots[0].game_item.item_ref_id);

            // A tap on the rune opens its description, a second closes it; the close button closes the view.
            Ui.Tap(info.equiped_slots[0].transform.position);
            Assert.True(info.desc_rune.gameObject.activeSelf);
            Ui.Tap(info.equiped_slots[0].transform.position);
            Assert.False(info.desc_rune.gameObject.activeSelf);
            Ui.Tap(member.btn_close.transform.position);
            Assert.False(member.gameObject.activeSelf);
        }

        [Fact]
        public void FromTheLobbyTheReadyScreenShowsBothSidesAndItsBackCancelsTheMatch()
        {
            UI_PvP.instance.Show();
            Assert.True(Ui.Until(() => UI_PvP.instance.txt_rank.text == "2" && TelteLor.InputModule.layer == UI_PvP.instance.btn_start_battle.input_layer));
            Ui.Tap(UI_PvP.instance.btn_start_battle.transform.position);
            Assert.True(Ui.Until(() => UI_Stage_Deck_Select.instance.gameObject.activeSelf));
            Ui.Tap(UI_Stage_Deck_Select.instance.btn_start.transform.position);
            UI_PvP_Ready ready = UI_PvP_Ready.instance;
            Assert.True(Ui.Until(() => ready.txt_opponent_name.text == "Bora"));
            Assert.Equal("Areum", ready.txt_my_pc_name.text);
            Assert.Equal("guardian_800001(Clone)", ready.my_leader_pos.GetChild(0).name);

            // Its back, the lobby's reload answered only after the ready screen ended: the lobby takes taps
            // again, the pick is closed, nothing is entered or paid.
            lock (server.State)
            {
                Ui.Tap(ready.btn_back.transform.position);
                Engine.Step(120);
            }
            Assert.True(Ui.Until(() => !UI_PvP.instance.root_ranking.IsUpdating() && UI_PvP.instance.btn_start_battle.input_layer == TelteLor.InputModule.layer));
            Assert.True(UI_PvP.IsVisible() && !UI_Stage_Deck_Select.instance.gameObject.activeSelf && Field.FieldControl.instance == null);
            // A battle count of 17 and rp still at 5 show that the cancelled match was neither
            // counted nor charged.
            Assert.Equal((17, 5), ((int)server.State.Accounts["4100000101:android"].Pvp["battle_count"], A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter().rp));

            // An early back and at once a new start: only the new start's match is entered, on the layer the field takes.
            Ui.Tap(UI_PvP.instance.btn_start_battle.transform.position);
            Ui.Tap(UI_Stage_Deck_Select.instance.btn_start.transform.position);
            // The ready screen must both be shown and own the input layer before its back is
            // tapped.
            Assert.True(Ui.Until(() => ready.gameObject.activeSelf && TelteLor.InputModule.layer == ready.btn_back.input_layer));
            Ui.Tap(ready.btn_back.transform.position);
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == UI_PvP.instance.btn_start_battle.input_layer));
            Ui.Tap(UI_PvP.instance.btn_start_battle.transform.position);
            Ui.Tap(UI_Stage_Deck_Select.instance.btn_start.transform.position);
            Assert.True(Ui.Until(() => Field.FieldControl.instance != null && Field.FieldControl.instance.GetStep() == Field.FieldControl.Step.SelectSkill));
            // The count reaches 18, only one more than 17, and the opponent is the lobby's next
            // gateway. This shows that just the last start entered a match, and that the field
            // holds the BACK_UI layer.
            Assert.Equal((TelteLor.eTouchLayer.BACK_UI, UI_PvP.instance.GetNextGateway().pc, 18), (TelteLor.InputModule.layer, A.GameServerClient.GetInstance().GetSession().GetBattleContext().opponent_character, (int)server.State.Accounts["4100000101:android"].Pvp["battle_count"]));
        }

        [Fact]
        public void AfterALostBattleTheNextStartsTheCharacterWithFullHpAndShield()
        {
            UI_PvP.instance.Show();
            // Two battles in a row; the second start checks that the first loss left nothing
            // behind.
            for (int battle = 0; battle < 2; battle++)
            {
                Assert.True(Ui.Until(() => Field.FieldControl.instance == null && UI_PvP.IsVisible() && TelteLor.InputModule.layer == UI_PvP.instance.btn_start_battle.input_layer, 120000));
                Ui.Tap(UI_PvP.instance.btn_start_battle.transform.position);
                Engine.Step(20);
                Ui.Tap(UI_Stage_Deck_Select.instance.btn_start.transform.position);
                Assert.True(Ui.Until(() => Field.FieldControl.instance != null && Field.FieldControl.instance.GetStep() == Field.FieldControl.Step.PresentPVP_My));
                A.PlayerCharacter pc = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
                // Both starts show 180 hp and 90 shield, so the 1 hp a loss leaves is not carried
                // into the next battle.
                Assert.Equal((180, 90), (pc.cur_hp, pc.cur_shield));
                // Lost: the character is left at 1 hp on each of its turns, for the opponent's hit.
                Assert.True(Ui.Until(() =>
                {
                    if (Field.FieldControl.instance != null && Field.FieldControl.instance.GetStep() == Field.FieldControl.Step.SelectSkill)
                    {
                        // The character is dropped to 1 hp before every skill it uses, so the
                        // opponent's next hit ends the battle.
                        pc.cur_hp = 1;
                        Ui.Tap(Field.UI_SelectSkill.instance.pc_icons[0].transform.position);
                        Engine.Step(20);
                    }
                    return Field.FieldControl.instance == null;
                }, 120000));
            }
            // Two losses take the user from 1200 to 1160, 40 points in all.
            Assert.Equal(1160, (int)server.State.Accounts["4100000101:android"].Pvp["point"]);
        }
    }
}
