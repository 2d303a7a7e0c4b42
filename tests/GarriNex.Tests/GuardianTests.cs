/*
 * Tests guardian requests and screens against a GameServer.Server running in the same process,
 * started fresh with the town for each test. Me returns the signed-in account's record on that
 * server, so tests can set up or check server state directly. Run drives one GameServerClient
 * coroutine to its end and returns the JsonDic it filled. OpenBox can add guardians on the server,
 * reloads them into the client's session and opens the guardian box from the Dock section. Listed
 * and Select then read and tap that box's slots. Most assertions compare screen text with
 * MultiLangTable or RefGameText lookups, and session values with the server's record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarriNex.MainUI;
using GarriNex.Popup;
using RenreliaPlugin;
using TelteLor.MiniJSON;
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The guardians' requests on the server stand-in, and the over-power vote from the town's menu.</summary>
    public class GuardianTests : IDisposable
    {
        readonly GameServer.Server server;

        public GuardianTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            Sdk.StartTown(server);
        }

        /// <summary>The screens left open keep the input layers they took: the next test starts at the bottom one.</summary>
        public void Dispose()
        {
            server.Dispose();
            TelteLor.InputModule.layer = 0;
        }

        /// <summary>
        /// The account is looked up on every read, so edits made through Me land on the server's
        /// own record. A missing key throws KeyNotFoundException.
        /// </summary>
        GameServer.Account Me { get { return server.State.Accounts["4100000101:android"]; } }

        /// <summary>
        /// Yielding the routine runs it as a nested coroutine. done is called only after it
        /// finishes, and never if it throws.
        /// </summary>
        static IEnumerator Then(IEnumerator routine, Action done)
        {
            yield return routine;
            done();
        }

        /// <summary>
        /// The routine gets the JsonDic to fill. If the request never ends, the done flag stays
        /// false and the Ui.Until assertion fails.
        /// </summary>
        static JsonDic Run(Func<JsonDic, IEnumerator> routine)
        {
            JsonDic result = new JsonDic();
            bool done = false;
            A.GameServerClient.GetInstance().StartCoroutine(Then(routine(result), () => done = true));
            Assert.True(Ui.Until(() => done));
            return result;
        }

        /// <summary>
        /// Unlike the expedition tests' Tap, this one runs no frames. Callers wait with Ui.Until or
        /// Engine.Step when a reaction must settle first.
        /// </summary>
        static void Tap(Component c) { Ui.Tap(c.transform.position); }

        [Fact]
        public void AGuardianAtItsCapacityEvolvesThenLearnsTheSkillsOfItsGradeAndIsRenamed()
        {
            A.GameServerClient client = A.GameServerClient.GetInstance();
            // Guardian 1 starts below enchant 3, and the server refuses the evolve.
            Assert.Equal("need more enchant", Run(r => client.evolve_guardian_req(1, new List<long> { 2 }, r)).GetString("result"));
            // The enchant is set on the server record directly, because the server reads it from
            // there.
            Me.FindGuardian(1)["enchant"] = 3;
            // Guardian 3 is grade 4, no material for a grade 3.
            Assert.Equal("invalid material grade", Run(r => client.evolve_guardian_req(1, new List<long> { 3 }, r)).GetString("result"));
            Assert.Equal("ok", Run(r => client.evolve_guardian_req(1, new List<long> { 2 }, r)).GetString("result"));
            // The evolve yields 800004 and resets the enchant to 0. The account's starting 1000
            // gold drops by 500.
            Assert.Equal((800004, 0, 500), ((int)Me.FindGuardian(1)["ref_id"], (int)Me.FindGuardian(1)["enchant"], client.GetSession().gold));
            // Grade 4 opens two skills: the second costs 200 gold at level 1, a third is locked.
            Assert.Equal("ok", Run(r => client.learn_guardian_skill_req(1, 2, r)).GetString("result"));
            Assert.Equal("skill locked", Run(r => client.learn_guardian_skill_req(1, 3, r)).GetString("result"));
            // Learning skill 2 cost 200 of the 500 gold, leaving 300. The locked skill took
            // nothing.
            Assert.Equal(300, client.GetSession().gold);
            Assert.Equal("ok", Run(r => client.rename_guardian_req(1, " Blaze ", r)).GetString("result"));
            // The name was sent with spaces around it and is stored trimmed.
            Assert.Equal("Blaze", (string)Me.FindGuardian(1)["name"]);
        }

        [Fact]
        public void AGuardianCanEvolveOnceItsEnchantIsFullAndAFreeGuardianOfItsGradeIsThere()
        {
            // Reloads the guardians from the server before each check, so the checker sees the
            // edits made through Me.
            Func<bool> can = () => { Run(r => A.GameServerClient.GetInstance().load_user_guardian_req(r, null)); return AffordanceChecker.instance.CheckGuardianEvolveMatEnough(GuardianManager.instance.GetGuardian(1)); };
            Assert.False(can());
            Me.FindGuardian(1)["enchant"] = 3;
            Assert.True(can());
            // Guardian 2 was the only other grade 3 (guardian 3 is grade 4).
            Me.Guardians.Remove(Me.FindGuardian(2));
            Assert.False(can());
        }

        /// <summary>The town's Dock building opens the guardian box on the session's guardians (after more given on the server).</summary>
        UI_GuardianBoxV2 OpenBox(params (long uid, int ref_id)[] more)
        {
            // New guardians go onto the server record at level 1 and enchant 0. The reload below
            // brings them into the client.
            foreach (var g in more)
                Me.Guardians.Add(new System.Text.Json.Nodes.JsonObject { ["guardian_uid"] = g.uid, ["ref_id"] = g.ref_id, ["level"] = 1, ["enchant"] = 0 });
            Run(r => A.GameServerClient.GetInstance().load_user_guardian_req(r, null));
            // Forces the town view onto the Dock section so its guardian collider is on screen for
            // the tap.
            BgManager.instance.ForceSwipe(SectionPos.Dock);
            Tap(BgManager.instance.col_guardian);
            UI_GuardianBoxV2 box = UI_GuardianBoxV2.instance;
            Assert.True(box.gameObject.activeSelf);
            Assert.Equal(BgManager.Step.Guardian, BgManager.instance.GetStep());
            return box;
        }

        static int[] Listed(UI_GuardianBoxV2 box) { return box.guardian.GetSlots().Select(s => s.GetGuardian().ref_id).ToArray(); }

        /// <summary>
        /// First throws if no listed slot has the uid.
        /// </summary>
        static void Select(UI_GuardianBoxV2 box, long uid) { Tap(box.guardian.GetSlots().First(s => s.GetGuardian().uid == uid).col); }

        [Fact]
        public void TheDocksBuildingOpensTheBoxWhoseClassSortPutsCraftedGuardiansFirstBothWays()
        {
            // 800002 is crafted (its group's first grade is class 2), 800006 class 2 of a class-1 group.
            UI_GuardianBoxV2 box = OpenBox((4, 800002), (5, 800006));
            // By grade, then level, then class (crafted first): the guardian 3 (grade 6 leads).
            Assert.Equal(new[] { 800006, 800003, 800001, 800002, 800001 }, Listed(box));
            SortHelper.SortButton by_class = box.guardian.sort_manager.btn_sorts[2];
            Tap(by_class.btn);
            // The first tap on the class sort puts crafted 800002 first and moves 800006 behind
            // it.
            Assert.Equal(new[] { 800002, 800006, 800003, 800001, 800001 }, Listed(box));
            Tap(by_class.btn);
            // The second tap reverses the order for the rest, so 800006 goes last, but the crafted
            // guardian stays first.
            Assert.Equal(new[] { 800002, 800003, 800001, 800001, 800006 }, Listed(box));
            Tap(box.btn_close);
            // Closing hands the town back, and BgManager returns to its Swipe step.
            Assert.True(Ui.Until(() => !box.gameObject.activeSelf && BgManager.instance.GetStep() == BgManager.Step.Swipe));
        }

        [Fact]
        public void AnEnchantFromTheBoxCostsEachGradesGoldAndTheServerLevelsTheGuardianWithItsMaterials()
        {
            UI_GuardianBoxV2 box = OpenBox((4, 800001));
            Select(box, 1);
            Tap(box.btn_enchant);
            UI_GuardianEnchantV2 enchant = UI_GuardianEnchantV2.instance;
            Assert.True(enchant.gameObject.activeSelf);
            // Guardian 1 at enchant 0: one grade previewed, 100 gold; each material another grade (200 more).
            Assert.Equal("100", enchant.txt_cost.text);
            foreach (long uid in new long[] { 2, 4 })
            {
                Select(box, uid);
                Tap(box.btn_select_guardian_material);
            }
            // The two materials add 100 each to the first grade's 100, giving 300.
            Assert.Equal("300", enchant.txt_cost.text);
            Tap(enchant.btn_enchant);
            Assert.True(Ui.Until(() => GuardianManager.instance.GetGuardian(1).enchant_grade == 2));
            // Enchant 2 for 300 gold; guardian 2's 240 exp, same element (x1.5): 360, a level of 300 and 60 over.
            Assert.Equal((700, 2, 4, 60L), (Me.Gold, (int)Me.FindGuardian(1)["enchant"], (int)Me.FindGuardian(1)["level"], (long)Me.FindGuardian(1)["exp"]));
            // The two material guardians are gone from the server, and only uids 1 and 3 remain.
            Assert.Equal(new long[] { 1, 3 }, Me.Guardians.Select(g => (long)g["guardian_uid"]).ToArray());
            // Its help opens the contents guide at the guardian growth's enchant page.
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == enchant.btn_help.input_layer));
            Tap(enchant.btn_help);
            // The guide's title and text are compared with fixed strings from the reference data.
            Assert.Equal(("가디언 성장", "같은 진화 계열의 가디언을 재료로 넣어 가디언을 강화합니다. 재료 하나마다 강화 단계가 하나 오릅니다."), (UI_ContentsGuide.instance.txt_title.text, UI_ContentsGuide.instance.txt_desc.text));
        }

        static void Touch(Component c, TouchPhase phase)
        {
            // A single touch is injected at the component's screen point with the given phase.
            // Three frames then let the screen handle it.
            Input.InjectTouches(new Touch { position = Camera.main.WorldToScreenPoint(c.transform.position), phase = phase, tapCount = 1 });
            Engine.Step(3);
        }

        [Fact]
        public void TheBoxDescribesTheSelectedGuardianAndItsNextGradesSkillWhileTouched()
        {
            UI_GuardianBoxV2 box = OpenBox();
            Select(box, 1);
            // IsType both checks the type and returns the description cast to it.
            UI_Guardian_Desc_Guardian desc = Assert.IsType<UI_Guardian_Desc_Guardian>(box.guardian.desc_guardian);
            UI_Guardian_Desc_Guardian.GuardianCommonInfo info = desc.common_info;
            // Guardian 1 (800001: grade 3, level 3 of 30, enchant 0): attack 8 + 4 x 3, shield half of 50 + 20 x 3.
            Assert.Equal(("Lv 3 / 30", "20", "0", "55", "5.00%", "50.00%"), (info.txt_level.text, info.txt_base_attack.text, info.txt_enchant_attack.text,
                info.txt_base_shield.text, info.txt_critical_rate.text, info.txt_critical_damage.text));
            // Below its cap it grows, with guardian 2 of its group to feed it.
            Assert.Equal(MultiLangTable.GetString("BTN_GUARDIAN_GROWTH"), desc.btn_growth.label.text);
            Assert.True(desc.btn_growth.trigger.gameObject.activeSelf);
            // Its skill, and locked beside it the one its grade 4 (800004) opens; no third.
            UI_Equip_Guardian_Skill[] slots = desc.skill_info.skill_slots;
            Assert.Equal((7201, 7202, 4, false), (slots[0].GetSkillActive().GetRefId(), slots[1].GetNextSkillActive().GetRefId(), slots[1].GetNextOpenGrade(), slots[2].gameObject.activeSelf));
            // A touch that begins on the locked slot opens the skill tooltip; the Ended touch
            // below closes it.
            Touch(slots[1].col, TouchPhase.Began);
            Assert.True(desc.skill_info.root_tooltip.gameObject.activeSelf);
            Assert.Equal((GarriNex.SandBox.RefGameText.GetName(7202), MultiLangTable.GetString("INVENTORY_ITEM_INFO_SKILL_PASSIVE")), (desc.skill_info.txt_skill_name.text, desc.skill_info.txt_skill_cool.text));
            // TextLabel keeps its blocks in the private text_blocks field, read here by
            // reflection.
            TextLabel.TextBlock[] tip = (TextLabel.TextBlock[])typeof(TextLabel).GetField("text_blocks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(desc.skill_info.txt_skill_desc);
            // All blocks but the last join into the skill's description formatted with 10. The
            // last block is the grade-4 requirement line, in red.
            Assert.Equal((string.Format(GarriNex.SandBox.RefGameText.GetDesc(7202), 10), "\n" + MultiLangTable.GetString("NEED_EVOLUTION_SKILL", 4), (Color32)Color.red), (string.Concat(tip.SkipLast(1).Select(b => b.text)), tip.Last().text, tip.Last().color));
            Touch(slots[1].col, TouchPhase.Ended);
            Assert.False(desc.skill_info.root_tooltip.gameObject.activeSelf);
        }

        [Fact]
        public void AGuardianAtItsLastGradesLevelCapOffersTheExceedInsteadOfTheGrowth()
        {
            // 800006 is the last grade (6) of group 81; its cap is level 60.
            Me.Guardians.Add(new System.Text.Json.Nodes.JsonObject { ["guardian_uid"] = 4, ["ref_id"] = 800006, ["level"] = 60, ["enchant"] = 0 });
            UI_GuardianBoxV2 box = OpenBox();
            Select(box, 4);
            UI_Guardian_Desc_Guardian desc = (UI_Guardian_Desc_Guardian)box.guardian.desc_guardian;
            Assert.Equal((MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", 60), MultiLangTable.GetString("GUARDIAN_EXCEED_BTN")), (desc.common_info.txt_level.text, desc.btn_growth.label.text));
        }

        [Fact]
        public void TheFirstEnchantRunsTheGuardianTutorialsRowOverThePreviewAndTheMaterials()
        {
            UI_GuardianBoxV2 box = OpenBox();
            Select(box, 1);
            // Guardian 2 of its group can feed it, so the enchant starts the tutorial's row 5.
            Tap(box.btn_enchant);
            UI_Tutorial tutorial = UI_Tutorial.instance;
            Assert.IsType<TA_Guardian>(tutorial.GetCurrentActor());
            UI_GuardianEnchantV2 enchant = UI_GuardianEnchantV2.instance;
            // The material slot appears twice because two tutorial texts point at it in a row.
            Component[] steps = { enchant.guardian_info.val_next_enchanced_rate, enchant.material_info.materials[0], enchant.material_info.materials[0] };
            for (int i = 0; i < steps.Length; i++)
            {
                // The lambda captures i, but Ui.Until finishes inside the iteration, so it always
                // sees the current step. The tip texts follow one another: 910041, 910042, 910043.
                Assert.True(Ui.Until(() => tutorial.pointer.position == steps[i].transform.position));
                Assert.Equal(GarriNex.SandBox.RefGameText.GetDesc(910041 + i), tutorial.tip_text.text);
                Tap(steps[i]);
            }
            // The touch after the last text ends the row, and the part goes on to its next row.
            Assert.IsType<TA_Challenge>(tutorial.GetCurrentActor());
        }

        [Fact]
        public void ClosingTheBoxClosesItsEnchantAndGivesTheTownBack()
        {
            UI_GuardianBoxV2 box = OpenBox();
            Select(box, 1);
            Tap(box.btn_enchant);
            Tap(box.btn_close);
            // Closing the box must also close the enchant screen opened over it.
            Assert.True(Ui.Until(() => !box.gameObject.activeSelf && !UI_GuardianEnchantV2.IsVisible()));
            Tap(UI_MenuShortCut.instance.btn_inven);
            // Opening the inventory from the menu shows that the town takes taps again.
            Assert.True(Ui.Until(() => UI_Inventory.IsVisible()));
        }

        [Fact]
        public void AnEnchantTheServerRefusesChangesNothing()
        {
            UI_GuardianBoxV2 box = OpenBox();
            Select(box, 1);
            Tap(box.btn_enchant);
            Select(box, 2);
            Tap(box.btn_select_guardian_material);
            // The gold is lowered on the server after the material is picked. The enchant then
            // costs 200, and the server refuses it.
            Me.Gold = 50;
            Tap(UI_GuardianEnchantV2.instance.btn_enchant);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Equal(MultiLangTable.GetString("POPUP_SEND_REQ_ERROR", "not enough gold"), UI_Popup.instance.txt_message.text);
            // Gold stays at 50, enchant at 0, and the material guardian is still there among
            // three.
            Assert.Equal((50, 0, 3), (Me.Gold, (int)Me.FindGuardian(1)["enchant"], Me.Guardians.Count));
        }

        [Fact]
        public void AGuardianChangedIntoPointsBuysFromTheCrystalShop()
        {
            Me.GuardianPoint = 800;
            UI_GuardianBoxV2 box = OpenBox();
            // Guardian 3 is grade 4, pattern 1: 400 points, after a yes (grade 4 and up ask).
            Select(box, 3);
            Tap(box.btn_change_crystal);
            Tap(UI_Popup_ChangeCrystal.instance.btn_change);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Tap(UI_Popup.instance.btn_yes);
            Assert.True(Ui.Until(() => !UI_Popup_ChangeCrystal.instance.gameObject.activeSelf));
            // The 400 points from guardian 3 added to the 800 give 1200, and two guardians are
            // left.
            Assert.Equal((1200L, 2), (Me.GuardianPoint, Me.Guardians.Count));
            Assert.Equal(1200, A.GameServerClient.GetInstance().GetSession().guardian_point);

            Tap(box.btn_crystal_shop);
            UI_CrystalShop shop = UI_CrystalShop.instance;
            // The ?. skips shop items that have no crystal shop info.
            UI_Guardian_Item rune = shop.GetComponentsInChildren<UI_Guardian_Item>().First(s => s.GetCrystalShopInfo()?.slot_id == 2);
            Tap(rune.col);
            Assert.Equal("1,200", shop.txt_selected_item_price.text);
            Tap(shop.btn_buy);
            Tap(UI_Popup_BuyCrystalShop.instance.btn_ok);
            // The purchase must bring both the server's points and the session's to 0.
            Assert.True(Ui.Until(() => Me.GuardianPoint == 0 && A.GameServerClient.GetInstance().GetSession().guardian_point == 0));
            // Counts the items with ref id 5003 on the server record of PC 1.
            Assert.Equal(2, Me.FindPc(1).Data["items"].AsArray().Count(i => (int)i["item_ref_id"] == 5003));
        }

        /// <summary>The board's rows top down: (message, likes).</summary>
        static (string, string)[] Rows(UI_GuardianMessageBoard board)
        {
            // Rows are ordered by height, highest first, so the result reads from the top of the
            // board down.
            return board.GetComponentsInChildren<UI_MessageBoard_Item>().OrderByDescending(i => i.transform.position.y)
                .Select(i => (i.txt_message.text, i.txt_like_count.text)).ToArray();
        }

        [Fact]
        public void TheCommentBoardPostsOnTheGuardiansKindAndAnotherUsersLikeSortsItFirst()
        {
            // From the box (its way in): the board stands over the box, so its input takes the taps.
            UI_GuardianBoxV2 box = OpenBox();
            Select(box, 1);
            Tap(box.btn_message_board);
            UI_GuardianMessageBoard board = UI_GuardianMessageBoard.instance;
            // The board starts with no posts, and its empty message shows.
            Assert.True(Ui.Until(() => board.txt_empty_message.gameObject.activeSelf));
            foreach (string m in new[] { "first", "second idiot", "third" })
            {
                Tap(board.col_input);
                Input.InjectText(m);
                // The text is typed into the input field and confirmed with Return. Two frames
                // pass before the register tap sends it.
                Input.InjectKeyDown(KeyCode.Return);
                Engine.Step(2);
                Tap(board.btn_regist);
                // Each post must reach the top row, with the filtered word replaced by five
                // asterisks.
                Assert.True(Ui.Until(() => Rows(board).Length > 0 && Rows(board)[0].Item1 == m.Replace("idiot", "*****")));
            }
            // Two a page, the newest first, each tagged with the user's guardian of that kind (its detail shows).
            Assert.Equal(new[] { ("third", "0"), ("second *****", "0") }, Rows(board));
            Assert.All(board.GetComponentsInChildren<UI_MessageBoard_Item>(), i => Assert.True(i.btn_detail.gameObject.activeSelf));

            // Bora likes "second": once; then the sort by likes pins it as the best one on the first page.
            string session = server.State.Sessions.First(p => p.Value == "4100000101:android").Key;
            server.State.Sessions[session] = "4100000102:android";
            UI_MessageBoard_Item second = board.GetComponentsInChildren<UI_MessageBoard_Item>().First(i => i.txt_message.text == "second *****");
            Tap(second.btn_like);
            Assert.True(Ui.Until(() => second.txt_like_count.text == "1"));
            Tap(second.btn_like);
            // A second like from the same account is refused with a popup.
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Tap(UI_Popup.instance.btn_ok);
            Tap(board.btn_sort_like);
            // After the like sort, the liked post is listed first.
            Assert.True(Ui.Until(() => Rows(board).Length > 0 && Rows(board)[0].Item1 == "second *****"));
            Assert.Equal(new[] { ("second *****", "1"), ("third", "0") }, Rows(board));
        }

        [Fact]
        public void TheMenuOpensTheOverPowerVoteWhoseTokensGoToTheServer()
        {
            Tap(UI_MenuShortCut.instance.btn_op_guardian);
            UI_OpGuardian op = UI_OpGuardian.instance;
            // The vote button is enabled only after the screen's data has loaded, so the test
            // waits for it.
            Assert.True(Ui.Until(() => op.btn_vote.btn_enable));
            Assert.Equal(MultiLangTable.GetString("OPGUARDIAN_VOTE_COUNT", 3), op.txt_vote_count.text);
            Tap(op.btn_vote);
            UI_OpGuardianVote vote = UI_OpGuardianVote.instance;
            // Candidates 81, 82, 81 again and 83: one item per group; 83 has no grade-6 guardian and hides.
            Assert.Equal(new[] { true, true, false, false }, vote.vote_guardian_items.Select(i => i.gameObject.activeSelf).ToArray());
            Assert.False(vote.btn_vote.btn_enable);
            Tap(vote.vote_guardian_items[0]);
            Tap(vote.vote_guardian_items[0]);
            Assert.True(vote.btn_reset.btn_enable);
            Tap(vote.btn_reset.btn);
            // Two taps on one item, then a reset, put its count back to 0.
            Assert.Equal(0, vote.vote_guardian_items[0].cur_voted_count);
            Tap(vote.vote_guardian_items[0]);
            Tap(vote.vote_guardian_items[1]);
            Tap(vote.vote_guardian_items[1]);
            Tap(vote.vote_guardian_items[1]);
            // Three taps on item 1 after one on item 0 count only twice, because the three tokens
            // are spent: 1 + 2 = 3, leaving 0.
            Assert.Equal((0, 2), (vote.CurVotableCount, vote.vote_guardian_items[1].cur_voted_count));
            Tap(vote.btn_vote.btn);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            // The server's token count is 0 once the vote is sent.
            Assert.Equal(0, Me.VoteCount);
            Tap(UI_Popup.instance.btn_ok);
            Assert.True(Ui.Until(() => !vote.gameObject.activeSelf));
            Assert.Equal(MultiLangTable.GetString("OPGUARDIAN_VOTE_COUNT", 0), op.txt_vote_count.text);
            // With no tokens left, the screen shows 0 and the vote button is disabled.
            Assert.False(op.btn_vote.btn_enable);
        }

        [Fact]
        public void AVoteAfterTheEventEndsIsRefusedAndTheTokensComeBack()
        {
            // Both screens are shown directly instead of through menu taps.
            UI_OpGuardian.instance.Show();
            Assert.True(Ui.Until(() => UI_OpGuardian.instance.btn_vote.btn_enable));
            UI_OpGuardianVote vote = UI_OpGuardianVote.instance;
            vote.Show();
            for (int i = 0; i < 3; i++) Tap(vote.vote_guardian_items[0]);
            // Moving the server clock four days ahead puts the vote after the event's end.
            server.State.ClockOffset = TimeSpan.FromDays(4);
            Tap(vote.btn_vote.btn);
            // The refusal gives back all three tokens to the screen, and item 0's count returns to
            // 0.
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf && vote.CurVotableCount == 3));
            Assert.Equal(MultiLangTable.GetString("POPUP_SEND_REQ_ERROR", "vote ended"), UI_Popup.instance.txt_message.text);
            Assert.Equal(0, vote.vote_guardian_items[0].cur_voted_count);
            // The server's count was never lowered and is still 3.
            Assert.Equal(3, Me.VoteCount);
        }

        [Fact]
        public void TheIsabelTabListsTheBuildableRecipeFirstAndItsBuildMakesTheGuardianOnTheServer()
        {
            UI_GuardianBoxV2 box = OpenBox();
            Tap(box.tabs[UI_GuardianBoxV2.TAB_ISABEL]);
            Engine.Step(2);
            UI_Isabel_board isabel = box.isabel;
            // Recipe 1 (its pieces 5006 and the essence held) before the higher grade's recipe 2 (pieces 5010, none held).
            UI_Guardian_Item first = isabel.FindRecipeSlotByRefItemID(5006);
            // Recipe slots are reached through the slot's owner2, and the first two hold recipes 1
            // and 2.
            Assert.Equal(new[] { 1, 2 }, first.owner2.slots.Take(2).Select(s => s.Recipe.ref_id).ToArray());
            Assert.Same(first, isabel.FindFirstMakablePieceSlot());
            // The tab's marker shows while some recipe can be built.
            Assert.True(box.trigger_tab_isabel.gameObject.activeSelf);
            Tap(first.col);
            Engine.Step(2);
            Assert.True(isabel.desc.gameObject.activeSelf);
            // Picking the recipe previews the guardian it makes, 800004, in the display slot.
            Assert.Equal(800004, box.display_slot.GetGuardian().ref_id);
            Tap(isabel.desc.btn_build);
            Assert.True(Ui.Until(() => UI_GuardianName.instance.gameObject.activeSelf));
            // The server made guardian 800004 for its pieces, essence and 500 gold; the result names it.
            Assert.Equal((500, 800004), (Me.Gold, (int)Me.Guardians.Last()["ref_id"]));
            Assert.Equal(RefGameTextName(800004), UI_GuardianName.instance.txt_guardian_name.text);
            // The marker hides, and no buildable recipe is left once the pieces are used.
            Assert.True(Ui.Until(() => !box.trigger_tab_isabel.gameObject.activeSelf));
            Assert.Null(isabel.FindFirstMakablePieceSlot());
            Assert.True(Ui.Until(() => !UI_GuardianName.instance.gameObject.activeSelf));
            // The list tab holds the built guardian at once.
            Tap(box.tabs[0]);
            // Three starting guardians plus the built one make four slots.
            Assert.Equal(4, box.guardian.GetSlots().Count);
        }

        static string RefGameTextName(int ref_id) { return GarriNex.SandBox.RefGameText.GetName(ref_id); }

        [Fact]
        public void TheLeadersSpeechBubbleSaysTheTipOfTheCharactersLevelBandLineByLine()
        {
            // The leader is the GuardianModel inside the Dock section.
            GuardianModel leader = BgManager.instance.GetSection(SectionPos.Dock).GetComponentInChildren<GuardianModel>();
            UI_GuardianSpeechTooltip bubble = UI_GuardianSpeechTooltip.instance;
            // Hiding before the level change makes the next Show pick the tip for level 7.
            bubble.Hide();
            A.GameServerClient.GetInstance().GetSession().Player.level = 7;
            bubble.Show();
            Engine.Step(2);
            // The message is still hidden two frames after Show, and appears only later.
            Assert.False(bubble.msg_pivot.gameObject.activeSelf);
            Assert.True(Ui.Until(() => bubble.msg_pivot.gameObject.activeSelf));
            Assert.Equal(leader.transform.position, bubble.transform.position);
            // Level 7 gets the first line of the 5_10 key.
            Assert.Equal(MultiLangTable.GetString("GUARDIAN_SPEECH_BUBBLE_TIP_5_10_1"), bubble.txt_speach.text);
            A.GameServerClient.GetInstance().GetSession().Player.level = 1;
            // After the level drops to 1, the bubble hides and then shows a line of the 0_5 key.
            Assert.True(Ui.Until(() => !bubble.msg_pivot.gameObject.activeSelf));
            Assert.True(Ui.Until(() => bubble.msg_pivot.gameObject.activeSelf));
            // The first 0_5 line may hold several parts split by '#', so only its first part,
            // trimmed, is accepted, next to the whole second line.
            string[] first_band = { MultiLangTable.GetString("GUARDIAN_SPEECH_BUBBLE_TIP_0_5_1").Split('#')[0].Trim(), MultiLangTable.GetString("GUARDIAN_SPEECH_BUBBLE_TIP_0_5_2") };
            Assert.Contains(bubble.txt_speach.text, first_band);
        }
    }
}
