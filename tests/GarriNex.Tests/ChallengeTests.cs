using System;
using System.Linq;
using GarriNex.Field;
using GarriNex.MainUI;
using GarriNex.Popup;
using RenreliaPlugin;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The challenge lobby from the Sky's building, its battle and back; the raid's screen from the menu.</summary>
    public class ChallengeTests : IDisposable
    {
        readonly GameServer.Server server;

        public ChallengeTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            Sdk.ServeAssets(server);
            Sdk.StartTown(server);
        }

        public void Dispose()
        {
            server.Dispose();
            TelteLor.InputModule.layer = 0;
        }

        GameServer.Account Me { get { return server.State.Accounts["4100000101:android"]; } }

        static void Tap(Component c) { Ui.Tap(c.transform.position); }

        [Fact]
        public void TheSkysBuildingOpensTheChallengeLobbyWhoseButtonEntersTheChallenge()
        {
            BgManager.instance.MoveToTarget(SectionPos.Sky);
            Engine.Step(30);
            Tap(BgManager.instance.col_new_challenge);
            UI_NewChallenge lobby = UI_NewChallenge.instance;
            Assert.True(Ui.Until(() => lobby.gameObject.activeSelf && lobby.boss_info.btn_challenge.btn_enable && lobby.challenge_ranking.GetCurTab() == 0 && !lobby.challenge_ranking.IsUpdatingState()));
            Assert.Equal(("4000", "3/5"), (lobby.boss_info.text_high_score.text, lobby.boss_info.text_count.text));
            // Best score 4000 is grade 1: the mission is grade 2 at 5000.
            A.ChallengeMode.Mission mission = A.GameServerClient.GetInstance().GetSession().GetChallengeData().GetMission(lobby.GetCurChallengeID());
            Assert.Equal((5000, 2), (mission.mission_target_value, mission.next_floor));
            // The grades: best score 4000 has reached grade 1 of 3.
            Tap(lobby.btn_rank_reward);
            UI_NewChallenge_Grade grades = UI_NewChallenge_Grade.instance;
            Assert.Equal(new[] { true, false, false }, grades.GetComponentsInChildren<UI_NewChallenge_Grade_Item>().Select(g => g.reached_mark.gameObject.activeSelf));
            Tap(grades.btn_close);
            Assert.True(Ui.Until(() => !grades.gameObject.activeSelf));
            Tap(lobby.boss_info.btn_challenge);
            // The server takes a try and the challenge's field opens.
            Assert.True(Ui.Until(() => Me.ChallengeCount == 2 && GarriNex.Field.FieldControl.instance != null));
            Assert.Equal(SceneChangeHint.MoveToField_Challenge, SceneChanger.base_instance.hint);
            // The boss (score 1000) is fought until the character falls; the dead screen's exit ends the
            // challenge: the server's best score (500 here, below grade 1) is raised to grade 1 with its rewards.
            Me.BestScore = 500;
            Assert.True(Ui.Until(() =>
            {
                if (GarriNex.Field.FieldControl.instance.GetStep() == GarriNex.Field.FieldControl.Step.SelectSkill) Tap(GarriNex.Field.UI_SelectSkill.instance.pc_icons[0]);
                if (GarriNex.Field.FieldControl.instance.GetStep() == GarriNex.Field.FieldControl.Step.PCDead) Tap(GarriNex.Field.UI_DeadV2.instance.btn_exit);
                return GarriNex.Field.UI_BattleResult.IsCreated() && GarriNex.Field.UI_BattleResult.instance.gameObject.activeInHierarchy;
            }, 120000));
            GarriNex.Field.UI_BattleResult_Challenge result = GarriNex.Field.UI_BattleResult.instance.result_challenge;
            Assert.Equal(("1000", "1000", "5"), (result.txt_score.text, result.txt_best_score.text, result.txt_best_score_cash.text));
            Assert.Equal(TelteLor.UI.MultiLangTable.GetString("BATTLE_RESULT_LOSE"), GarriNex.Field.UI_BattleResult.instance.txt_title.text);
            Assert.True(result.best_score_reward.gameObject.activeSelf);
            // Its button goes back to the Sky's lobby with the server's count and best score.
            Tap(GarriNex.Field.UI_BattleResult.instance.btn_map);
            Assert.True(Ui.Until(() => MainControl.instance != null && UI_NewChallenge.instance.gameObject.activeSelf && UI_NewChallenge.instance.boss_info.btn_challenge.btn_enable && !UI_NewChallenge.instance.challenge_ranking.IsUpdatingState()));
            Assert.Equal(("1000", "2/5"), (UI_NewChallenge.instance.boss_info.text_high_score.text, UI_NewChallenge.instance.boss_info.text_count.text));
            // As from the town: the lobby on the Sky's step, without the HUD's menu under it.
            Assert.False(UI_MenuShortCut.instance.gameObject.activeSelf);
            // The header has the new best score's rank: 4th, after 12000, 6000 and 2500.
            Assert.Equal(("4", "1,000"), (UI_NewChallenge.instance.challenge_ranking.txt_rank.text, UI_NewChallenge.instance.challenge_ranking.txt_score.text));
        }

        /// <summary>The Sky's lobby enters the challenge (best score 500 on the server), fought with the first skill until the character falls.</summary>
        FieldControl Fall()
        {
            BgManager.instance.MoveToTarget(SectionPos.Sky);
            Engine.Step(30);
            Tap(BgManager.instance.col_new_challenge);
            UI_NewChallenge lobby = UI_NewChallenge.instance;
            Assert.True(Ui.Until(() => lobby.boss_info.btn_challenge.btn_enable && !lobby.challenge_ranking.IsUpdatingState()));
            Tap(lobby.boss_info.btn_challenge);
            Assert.True(Ui.Until(() => FieldControl.instance != null));
            Me.BestScore = 500;
            FieldControl field = FieldControl.instance;
            Assert.True(Ui.Until(() =>
            {
                if (field.GetStep() == FieldControl.Step.SelectSkill) Tap(UI_SelectSkill.instance.pc_icons[0]);
                return field.GetStep() == FieldControl.Step.PCDead && UI_DeadV2.instance.btn_replay.gameObject.activeInHierarchy;
            }, 120000));
            return field;
        }

        [Fact]
        public void TheDeadScreensReplayEndsTheChallengeWithItsScoreAndTakesANewTry()
        {
            FieldControl first = Fall();
            Tap(UI_DeadV2.instance.btn_replay);
            // The lost try's score (1000) is the best; a new try is taken and fought on a new field.
            Assert.True(Ui.Until(() => first == null && FieldControl.instance != null && FieldControl.instance.GetStep() == FieldControl.Step.SelectSkill, 120000));
            Assert.Equal((1000, 1), (Me.BestScore, Me.ChallengeCount));
        }

        [Fact]
        public void AReplayWithNoTriesLeftIsRefusedAndTheAlertsOkLeavesTheFieldForTheLobby()
        {
            Fall();
            Me.ChallengeCount = 0;
            Tap(UI_DeadV2.instance.btn_replay);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeInHierarchy));
            Tap(UI_Popup.instance.btn_ok);
            Assert.True(Ui.Until(() => FieldControl.instance == null && MainControl.instance != null && UI_NewChallenge.instance.gameObject.activeSelf));
        }

        [Fact]
        public void TheDeadScreensSkillTipOpensTheSkillBookInTheTownAfterTheField()
        {
            Fall();
            Tap(UI_DeadV2.instance.how_to_strong.slots[2]);
            Assert.True(Ui.Until(() => UI_BattleResult.IsCreated() && UI_BattleResult.instance.gameObject.activeInHierarchy));
            Tap(UI_BattleResult.instance.btn_town);
            Assert.True(Ui.Until(() => MainControl.instance != null && UI_SkillBox.instance.gameObject.activeSelf));
        }

        [Fact]
        public void TheLobbysRankingListsThePageOfRankersWithTheUsersRankAndTopRate()
        {
            BgManager.instance.MoveToTarget(SectionPos.Sky);
            Engine.Step(30);
            Tap(BgManager.instance.col_new_challenge);
            UI_NewChallenge_Ranking ranking = UI_NewChallenge.instance.challenge_ranking;
            Func<string[]> rows = () => ranking.GetComponentsInChildren<UI_NewChallenge_Ranking_Item>().Where(i => i.gameObject.activeSelf).Select(i => i.ranking.text + ":" + i.score.text).ToArray();
            // Pages of 2: the best scores 12000 and 6000 first; the user (4000) is 3rd of 4, the top 75%.
            Assert.True(Ui.Until(() => rows().Length == 2 && !ranking.IsUpdatingState()));
            Assert.Equal(new[] { "1:12,000", "2:6,000" }, rows());
            // Each ranker by its own name (drawn twice: outline, letters): no character uid is the user's.
            Engine.Step(2);
            Assert.Equal(new[] { "BoraBora", "ChanChan" }, ranking.GetComponentsInChildren<UI_NewChallenge_Ranking_Item>().Where(i => i.gameObject.activeSelf).Select(i => Ui.Letters(i.user_name)));
            Assert.Equal(("3", "4,000"), (ranking.txt_rank.text, ranking.txt_score.text));
            Assert.Contains("75", ranking.txt_top_rate.text);
            // Scrolled past its end, the list loads the next page; past the last, it keeps it.
            Vector3 p = ranking.clipper.transform.position;
            Ui.Drag(p, p + Vector3.up * 2, 4);
            Assert.True(Ui.Until(() => rows().FirstOrDefault() == "3:4,000" && !ranking.IsUpdatingState()));
            Assert.Equal(new[] { "3:4,000", "4:2,500" }, rows());
            Engine.Step(200);
            Ui.Drag(p, p + Vector3.up * 2, 4);
            Engine.Step(200);
            Assert.Equal(new[] { "3:4,000", "4:2,500" }, rows());
            Tap(ranking.tabs[1]);
            Assert.True(Ui.Until(() => ranking.GetCurTab() == 1 && !ranking.IsUpdatingState()));
            Assert.Equal(new[] { "1:12,000", "2:6,000" }, rows());
        }

        [Fact]
        public void ARankersInfoButtonShowsItsDeckOnTheLobbyAndItsMemberButtonTheMemberView()
        {
            BgManager.instance.MoveToTarget(SectionPos.Sky);
            Engine.Step(30);
            Tap(BgManager.instance.col_new_challenge);
            UI_NewChallenge_Ranking ranking = UI_NewChallenge.instance.challenge_ranking;
            Func<UI_NewChallenge_Ranking_Item> first = () => ranking.GetComponentsInChildren<UI_NewChallenge_Ranking_Item>().FirstOrDefault(i => i.gameObject.activeSelf);
            Assert.True(Ui.Until(() => first() != null && !ranking.IsUpdatingState()));
            Tap(first().btn_info);
            // The old challenge screen stays hidden; its deck panel shows on the lobby.
            UI_Challenge_DeckInfo deck = UI_Challenge.instance.deck_info;
            Assert.True(Ui.Until(() => deck.root_guardian_info.gameObject.activeInHierarchy));
            Assert.Equal("Bora", deck.txt_name.text);
            Tap(deck.btn_member);
            Assert.True(deck.member_view.gameObject.activeInHierarchy);
            Assert.Equal(TelteLor.UI.MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", "7 Bora"), deck.member_view.txt_pc_lv_name.text);
        }

        [Fact]
        public void TheMenusRaidButtonEntersTheRaidWithTheDeckAndItsDamageIsCounted()
        {
            Tap(UI_MenuShortCut.instance.btn_raid);
            UI_RaidBattle raid = UI_RaidBattle.instance;
            Assert.True(Ui.Until(() => raid.btn_enter.btn_enable));
            Assert.Equal("0", raid.text_hp_dealt[0].text);
            Tap(raid.btn_enter);
            // The character with its deck fights the raid's boss until it falls; the exit goes back to the town.
            Assert.True(Ui.Until(() => GarriNex.Field.FieldControl.instance != null && GarriNex.Field.FieldControl.instance.GetStep() == GarriNex.Field.FieldControl.Step.SelectSkill));
            Assert.Equal(1401011, Me.RaidMap);
            Assert.Equal("guardian_800001", GarriNex.Field.FieldControl.instance.GetGuardians()[0].name);
            Assert.True(Ui.Until(() =>
            {
                if (GarriNex.Field.FieldControl.instance.GetStep() == GarriNex.Field.FieldControl.Step.SelectSkill) Tap(GarriNex.Field.UI_SelectSkill.instance.pc_icons[0]);
                return GarriNex.Field.FieldControl.instance.GetStep() == GarriNex.Field.FieldControl.Step.PCDead && GarriNex.Field.UI_DeadV2.instance.btn_exit.gameObject.activeInHierarchy;
            }, 120000));
            int hp = GarriNex.Field.FieldControl.instance.GetMonsterAtCurSquad(1).GetBattleMonsterInfo().GetMonsterHP();
            Tap(GarriNex.Field.UI_DeadV2.instance.btn_exit);
            Assert.True(Ui.Until(() => GarriNex.Field.FieldControl.instance == null && BgManager.instance != null));
            // What it took off the boss (5000 HP) is counted on the server.
            Assert.Equal(5000 - hp, Me.RaidHpDealt[0]);
            Assert.True(hp < 5000);
        }

        [Fact]
        public void TheRankingsRewardButtonsShowTheWeeklyBandsAndTheUsersOwn()
        {
            BgManager.instance.MoveToTarget(SectionPos.Sky);
            Engine.Step(30);
            Tap(BgManager.instance.col_new_challenge);
            UI_NewChallenge_Ranking ranking = UI_NewChallenge.instance.challenge_ranking;
            Assert.True(Ui.Until(() => ranking.gameObject.activeSelf && !ranking.IsUpdatingState()));
            // The user is 3rd: the band of ranks 2 to 3, 30 cash.
            Tap(ranking.btn_my_reward);
            UI_Challenge_Reward mine = UI_Challenge_Reward.instance;
            Assert.True(Ui.Until(() => mine.gameObject.activeSelf));
            Assert.Equal((TelteLor.UI.MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_2", 2, 3), "30"), (mine.my_challenge_reward.txt_rank.text, mine.my_challenge_reward.txt_reward.text));
            Tap(mine.btn_close);
            Tap(ranking.btn_reward);
            UI_Challenge_Reward_Info table = UI_Challenge_Reward_Info.instance;
            Assert.True(Ui.Until(() => table.gameObject.activeSelf));
            Assert.Equal(new[] { "50", "30", "10" }, table.challenge_rows.Select(r => r.txt_reward.text));
        }
    }
}
