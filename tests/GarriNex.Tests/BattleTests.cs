/*
 * Drives the game through its own screens against a local game server, started fresh for each test
 * and shut down by Dispose. Each test boots the client as a seeded member, taps components at
 * their world positions and waits on screen state. It then checks both the client's session and
 * the server's account state. Shared helpers chain the usual routes: the quest building into a
 * quest's map, the stage map's first stage, a fight to a win, or a loss down to the dead screen.
 * Some tests change the server's account state mid-run so that the next request is refused, then
 * check that the refusal shows over the current screen.
 */
using System;
using A;
using GarriNex.Field;
using GarriNex.MainUI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The battle field, reached from the town as the player reaches it.</summary>
    public class BattleTests : IDisposable
    {
        readonly GameServer.Server server;

        public BattleTests() { server = GameServer.Server.Start(); }

        public void Dispose() { server.Dispose(); }

        /// <summary>
        /// Every tap is followed by Engine.Step(20), so callers read the screens only after those
        /// steps and never straight after the tap.
        /// </summary>
        static void Tap(Component c) { Ui.Tap(c.transform.position); Engine.Step(20); }

        /// <summary>Reads the quest's script through and picks the character's first skill each turn until the result (a win) shows.</summary>
        static void Fight()
        {
            // The result counts as shown only once it has been created and is active in the
            // hierarchy; Result below makes the same check.
            Func<bool> won = () => UI_BattleResult.IsCreated() && UI_BattleResult.instance.gameObject.activeInHierarchy;
            // The wait ends on a win or on the dead screen, so a lost fight stops it at once and
            // then fails at Assert.True(won()) instead of running out the wait. Each pass taps
            // only what the field's current step asks for: the script's next button or the first
            // character's first skill, and nothing on any other step.
            Assert.True(Ui.Until(() =>
            {
                FieldControl.Step step = FieldControl.instance.GetStep();
                if (step == FieldControl.Step.QuestScript) Tap(UI_QuestScript.instance.btn_next);
                else if (step == FieldControl.Step.SelectSkill) Tap(UI_SelectSkill.instance.pc_icons[0]);
                return won() || UnityEngine.Object.FindObjectOfType<UI_DeadV2>() is UI_DeadV2 dead && dead.gameObject.activeInHierarchy;
            }, 120000));
            Assert.True(won());
        }

        /// <summary>
        /// Labels come from the game's own text table, so the asserts compare with whatever the
        /// table holds for each key, not with fixed text.
        /// </summary>
        static string Label(string key) { return TelteLor.UI.MultiLangTable.GetString(key); }

        /// <summary>The quest building's quest: its button accepts it, then reads go and opens its map's deck.</summary>
        static void AcceptAndGo()
        {
            // Two passes on the same first quest: the first expects the accept label and accepts,
            // the second expects the go label and its tap opens the deck. Each pass waits for the
            // quest panel to close before the next tap.
            for (int i = 0; i < 2; i++)
            {
                Tap(BgManager.instance.col_quest);
                Tap(UI_QuestList.instance.icons[0]);
                Assert.Equal(Label(i == 0 ? "TOWN_QUEST_ACCEPT" : "SUB_QEUST_GO_TARGET"), UI_Quest.instance.control.btn_text.text);
                Tap(UI_Quest.instance.control.btn);
                Assert.True(Ui.Until(() => !UI_Quest.instance.gameObject.activeSelf));
            }
        }

        [Fact]
        public void TheQuestsMapIsFoughtFromTheQuestBuildingTheWinCountsTheQuestAndTheTownPaysItsReward()
        {
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            Engine.Step(2);
            AcceptAndGo();
            // Gold is read after accepting but before the fight, so later checks count from here:
            // the win adds 100 and the quest's reward another 100, which makes the gold + 200
            // waited for at the end.
            long gold = GameServerClient.GetInstance().GetSession().GetGold();
            Tap(UI_Stage_Deck_Select.instance.btn_start);
            Assert.True(Ui.Until(() => FieldControl.instance != null && FieldControl.instance.GetRefMap() != null));
            Assert.Equal(12001, FieldControl.instance.GetRefMap().ref_id);

            Fight();
            // The map's gold and exp (800 with the account's exp boost of 1.5: a level passed on the way).
            Assert.Equal(gold + 100, GameServerClient.GetInstance().GetSession().GetGold());
            Assert.Equal("1200", UI_BattleResult.instance.result_normal.txt_exp.text);
            // The analytics event must carry the same 100 that the gold check above counted.
            Assert.Contains(OutsideSdks.GameAnalytics.S.Events, e => e.Code == "Economy:Gold:Earn:Battle:Regular:Season120100:Area001:Stage001" && e.Value == 100);
            Tap(UI_BattleResult.instance.btn_town);
            Assert.True(Ui.Until(() => FieldControl.instance == null && MainControl.instance != null && BgManager.instance != null));
            Engine.Step(5);
            Assert.Equal(BgManager.Step.Swipe, BgManager.instance.GetStep());
            Assert.True(UI_Chat.instance.gameObject.activeSelf);
            // Nothing of the field stays: its units went with it, the HUD's quest progress is on the town's camera.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<FieldGuardian>());
            Assert.Equal("MainCamera", UI_QuestProcess.instance.transform.parent.name);
            // The win's answer counted the quest's goblin: the HUD and the quest panel read it, whose button takes the reward.
            Assert.Equal("고블린 토벌 1/1", UI_QuestProcess.instance.txt_process.text);
            Tap(BgManager.instance.col_quest);
            Tap(UI_QuestList.instance.icons[0]);
            // The same quest's button now shows the reward label instead of accept or go.
            Assert.Equal(Label("TOWN_QUEST_REWARD"), UI_Quest.instance.control.btn_text.text);
            Tap(UI_Quest.instance.control.btn);
            Assert.True(Ui.Until(() => GameServerClient.GetInstance().GetSession().GetGold() == gold + 200));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void ANewCharacterOfEitherClassWinsTheFirstQuestsMapWithItsFirstSkillThenIsGuidedToEnchantItsWornWeapon(int first_class)
        {
            // The boot must end on character creation for this member, and the test runs once for
            // each class index, 0 and 1.
            Net.Boot(server, 4100000106L);
            Assert.True(Ui.Until(() => UI_CreateChar.instance != null && UI_CreateChar.instance.gameObject.activeSelf));
            // The class index picks the creation button and, plus one, the weapon class checked
            // below: index 0 checks class 1, index 1 checks class 2.
            Tap(UI_CreateChar.instance.btn_chars[first_class]);
            Tap(Popup.UI_Popup_CreateChar.instance.col_input);
            // The name is typed into the focused input and confirmed with Return before OK is
            // tapped.
            Input.InjectText("Garri");
            Input.InjectKeyDown(KeyCode.Return);
            Tap(Popup.UI_Popup_CreateChar.instance.btn_ok);
            Assert.True(Ui.Until(() => BgManager.instance != null && UI_Tutorial.instance.GetCurrentActor() != null));
            // The new character is at level 1, and the server's account, keyed by member number
            // and platform, holds no guardians yet.
            Assert.Equal((1, 0), (GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetLevel(), server.State.Accounts["4100000106:android"].Guardians.Count));
            AcceptAndGo();
            Tap(UI_Stage_Deck_Select.instance.btn_start);
            Assert.True(Ui.Until(() => FieldControl.instance != null && FieldControl.instance.GetRefMap() != null));
            Fight();

            // The town's part: the quest's reward, then the forge's enchant of the class's worn weapon with the other one.
            Tap(UI_BattleResult.instance.btn_town);
            Assert.True(Ui.Until(() => BgManager.instance != null && UI_Tutorial.instance.GetCurrentActor() is TA_CompleteQuest));
            GameItem[] weapons = GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().GetItemsOfStockType((short)1);
            // The bag holds two weapons of stock type 1; the first is the one equipped in slot 1
            // and is classed for the chosen class.
            Assert.Equal((2, weapons[0], true), (weapons.Length, GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().GetEquippedInSlot(1), weapons[0].IsClassifiedEquip(first_class + 1)));
            // Each guided tap first waits until the tutorial's pointer sits exactly on the
            // component's position, so a step the tutorial does not point at fails the wait
            // instead of being tapped.
            Action<Component> guided = c => { Assert.True(Ui.Until(() => UI_Tutorial.instance.pointer.position == c.transform.position)); Tap(c); };
            Tap(BgManager.instance.col_quest);
            Tap(UI_QuestList.instance.icons[0]);
            Tap(UI_Quest.instance.control.btn);
            guided(Popup.UI_Popup_CommonReward.instance.btn_ok);
            Assert.True(Ui.Until(() => UI_Tutorial.instance.GetCurrentActor() is TA_EnchantItemV2));
            GameServer.Account account = server.State.Accounts["4100000106:android"];
            // The server account's gold is read just before the forge steps, so the fee below is
            // measured on the account itself and not on the client's session.
            int gold = account.Gold;
            guided(UI_AffordanceNotification.instance.FindSectionNotifyItem(UI_AffordanceNotification_slot.MoveToDest.enchant));
            // Only the worn weapon is marked: the spare has no other of its type to feed it.
            Assert.Equal((true, false), (UI_ForgeItemBox.instance.FindItem(weapons[0].GetItemUid()).check_icon.gameObject.activeSelf, UI_ForgeItemBox.instance.FindItem(weapons[1].GetItemUid()).check_icon.gameObject.activeSelf));
            // The order follows the tutorial: the worn weapon as the target, the new enchant, the
            // spare as material, its select button, then enchant.
            guided(UI_ForgeItemBox.instance.FindItem(weapons[0].GetItemUid()).col);
            guided(UI_ForgeItemBox.instance.btn_enchant_new);
            guided(UI_ForgeItemBox.instance.FindItem(weapons[1].GetItemUid()).col);
            guided(UI_ForgeItemBox.instance.GetCurDescButton(UI_ItemGrid_Desc_Button.ButtonType.Select));
            guided(UI_Enchant.instance.btn_enchant);
            // The material's 100 exp take the weapon to level 1, for its fee 30 x 1.5.
            Assert.True(Ui.Until(() => GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().FindItem(weapons[1].GetItemUid()) == null));
            // Because the test first waits for the material to leave the bag, the level and the
            // gold are read only after the enchant has gone through.
            Assert.Equal((1, gold - 45), (GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().GetEquippedInSlot(1).GetEnchantLevel(), account.Gold));
        }

        [Fact]
        public void AMemberTheSeedGaveNoDailyQuestsGetsTheServersWhoseGoOpensTheStageMap()
        {
            Net.Boot(server, 4100000105L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            Engine.Step(2);
            Tap(UI_MenuShortCut.instance.btn_sub_quest);
            // Rows are read in their order under the scroll root: the first shows progress 0/3,
            // the second 0/1 with its claim button hidden, since nothing is done yet.
            UI_DailyQuest_Item[] rows = UI_SubQuest.instance.daily_quest_board.scroll_root.GetComponentsInChildren<UI_DailyQuest_Item>();
            Assert.Equal(("전투 3회 승리(0/3)", "일일 퀘스트 모두 완료(0/1)", false), (rows[0].txt_mission.text, rows[1].txt_mission.text, rows[1].btn_claim.gameObject.activeSelf));
            // The first row's go button must open the stage map.
            Tap(rows[0].btn_go_now);
            Assert.True(Ui.Until(() => UI_Stage_Normal.instance.gameObject.activeSelf));
        }

        /// <summary>The first stage of the stage map's first floor: its deck shows.</summary>
        static void OpenFirstStage()
        {
            // Shows the stage map and sets it to 100100, floor 1, before tapping its first stage
            // button.
            UI_Stage_Normal.instance.Show(false);
            UI_Stage_Normal.instance.SetShowMap(100100, 1);
            Tap(UI_Stage_Normal.instance.btn_stages[0]);
        }

        static bool Result() { return UI_BattleResult.IsCreated() && UI_BattleResult.instance.gameObject.activeInHierarchy; }

        /// <summary>From the town, the first stage with auto select on, until its result shows.</summary>
        void WinTheFirstStageWithAutoSelect()
        {
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            OpenFirstStage();
            Tap(UI_Stage_Deck_Select.instance.btn_start);
            // Auto select is tapped only once the field reaches the skill step; after that the
            // test taps nothing and only waits for the result.
            Assert.True(Ui.Until(() => FieldControl.instance != null && FieldControl.instance.GetStep() == FieldControl.Step.SelectSkill));
            Tap(UI_SelectBattleEnv.instance.btn_auto_select);
            Assert.True(Ui.Until(Result, 120000));
        }

        [Fact]
        public void WithAutoSelectOnTheFirstStageIsWonWithoutATapAndCountsForItsSeasonsFloor()
        {
            WinTheFirstStageWithAutoSelect();
            Assert.Equal(1, PlayerPrefs.GetInt("battle_auto"));
            // Stage 1-1 of season 100100: the ad tracker's StageClear and the floor's conquer step.
            Assert.Contains(AdXTracking.Events, e => e.Event == "StageClear_1_1" && e.Data == "1001101");
            Assert.True(Ui.Until(() => GarriNex.GameLogic.ConquerManager.Instance.GetConquerStep(100100, 1) == 1));
            // A normal stage (map type 2) is stage mode: its season and floor are the last played.
            Assert.Equal((100100, 1), (PlayerPrefs.GetInt("last_played_season"), PlayerPrefs.GetInt("last_played_floor")));
        }

        [Fact]
        public void TheResultsRetryFightsOnANewFieldAndARefusedRetryLeavesTheResult()
        {
            WinTheFirstStageWithAutoSelect();
            Func<bool> result = Result;
            // The first field is kept so the wait can tell the retry's field from it. The local
            // never changes, so it compares equal to null only once that field is destroyed, and
            // the result shown after that belongs to the new fight.
            FieldControl first = FieldControl.instance;
            Tap(UI_BattleResult.instance.btn_retry);
            Assert.True(Ui.Until(() => first == null && result(), 120000));
            // Exactly one field exists after the retry, so the old one did not stay beside the new
            // one.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<FieldControl>());
            Assert.True(FieldUI_Tracker.instance.gameObject.activeSelf);
            // With no energy left the server refuses the next: its answer shows over the result, whose buttons still lead on.
            server.State.Accounts["4100000101:android"].Pcs[0]["energy"] = 0;
            server.State.Accounts["4100000101:android"].Pcs[0].LastEnergyCharged = server.State.Now;
            Tap(UI_BattleResult.instance.btn_retry);
            Assert.True(Ui.Until(() => Popup.UI_Popup.instance != null && Popup.UI_Popup.instance.gameObject.activeInHierarchy));
            // The refusal leaves the result screen up, so its town button still leads on once the
            // popup is closed.
            Assert.True(result());
            Tap(Popup.UI_Popup.instance.btn_ok);
            Tap(UI_BattleResult.instance.btn_town);
            Assert.True(Ui.Until(() => FieldControl.instance == null && BgManager.instance != null));
        }

        /// <summary>The seed's first stage entered from the town and lost, on to the dead screen.</summary>
        void LoseTheFirstStage()
        {
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            OpenFirstStage();
            Tap(UI_Stage_Deck_Select.instance.btn_start);
            Assert.True(Ui.Until(() => FieldControl.instance != null && FieldControl.instance.GetStep() == FieldControl.Step.SelectSkill));
            // The main character is left with 1 hp at the first skill step, and the loop below
            // keeps tapping the first skill until the dead screen shows.
            FieldControl.instance.GetMainPC().char_data.cur_hp = 1;
            Assert.True(Ui.Until(() =>
            {
                if (FieldControl.instance.GetStep() == FieldControl.Step.SelectSkill) Tap(UI_SelectSkill.instance.pc_icons[0]);
                return UnityEngine.Object.FindObjectOfType<UI_DeadV2>() is UI_DeadV2 dead && dead.gameObject.activeInHierarchy;
            }, 120000));
        }

        [Fact]
        public void ALostBattleShowsTheDeadScreenWhoseExitGoesToTheMapFought()
        {
            LoseTheFirstStage();
            Tap(UI_DeadV2.instance.btn_exit);
            Assert.True(Ui.Until(() => FieldControl.instance == null && BgManager.instance != null));
            Assert.True(UI_Stage_Normal.instance.gameObject.activeSelf);
            // The map shown is the one fought: its title is the name given for 100100.
            Assert.Equal(GarriNex.SandBox.RefGameText.GetName(100100), UI_Stage_Normal.instance.txt_title.text);
        }

        [Fact]
        public void AReplayTheServerRefusesShowsItsAnswerOverTheDeadScreenWhoseExitStillGoesToTheMap()
        {
            LoseTheFirstStage();
            // The test waits for the replay button before changing the server state, so the loss
            // itself is reported before the change.
            Assert.True(Ui.Until(() => UI_DeadV2.instance.btn_replay.gameObject.activeInHierarchy));
            // The server holds no stage entered for the account: the replay's report of the loss is refused.
            server.State.Accounts["4100000101:android"].StageMap = 0;
            Tap(UI_DeadV2.instance.btn_replay);
            Assert.True(Ui.Until(() => Popup.UI_Popup.instance.gameObject.activeInHierarchy));
            Tap(Popup.UI_Popup.instance.btn_ok);
            Tap(UI_DeadV2.instance.btn_exit);
            Assert.True(Ui.Until(() => FieldControl.instance == null && BgManager.instance != null && UI_Stage_Normal.instance.gameObject.activeSelf));
        }

        [Fact]
        public void AStageRefusedForEnergyShowsTheServersAnswerAndStaysInTheTown()
        {
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            // Energy 4 is set on the server just before the stage opens, and the start must be
            // refused with a popup.
            server.State.Accounts["4100000101:android"].Pcs[0]["energy"] = 4;
            server.State.Accounts["4100000101:android"].Pcs[0].LastEnergyCharged = server.State.Now;
            OpenFirstStage();
            Tap(UI_Stage_Deck_Select.instance.btn_start);
            Assert.True(Ui.Until(() => Popup.UI_Popup.instance != null && Popup.UI_Popup.instance.gameObject.activeInHierarchy));
            // Thirty more steps after the popup, so a field that loaded late would still be caught
            // by the asserts below.
            Engine.Step(30);
            Assert.Null(FieldControl.instance);
            Assert.True(UI_Stage_Normal.instance.gameObject.activeSelf);
        }
    }
}
