/*
 * Drives the expedition screen through simulated taps against a GameServer.Server running in the
 * same process. The constructor boots the SDK, starts the server and the town, and opens the
 * expedition from the menu shortcut, so every test begins on that screen. Region and Mission look
 * items up by index and slot. SendAndClaim takes one mission from opening region 1 through
 * guardian pick, dispatch and instant finish to the claim screen. Tests then check claim state,
 * partly through reflection on private fields, against the server's account.
 */
using System;
using System.Collections;
using System.Reflection;
using GarriNex.MainUI;
using RenreliaPlugin;
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The expedition from the HUD's menu: regions opened in turn, guardians sent and the rewards taken.</summary>
    public class ExpeditionScreenTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each Fact, so each test gets its own server, and Dispose
        /// stops it.
        /// </summary>
        readonly GameServer.Server server;

        public ExpeditionScreenTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            Sdk.StartTown(server);
            Tap(UI_MenuShortCut.instance.btn_expedition);
            // The result of Ui.Until is asserted, so a screen that never shows fails the test
            // before its body runs.
            Assert.True(Ui.Until(() => UI_Expedition.IsVisible()));
            Engine.Step(30);
        }

        public void Dispose()
        {
            // The cast makes the null bind to the overload that takes a FriendGuardian. Clearing
            // it keeps a friend guardian set during a test from carrying into the next one.
            A.BattleGuardians.rxb.SetFriendGuardian((A.FriendGuardians.FriendGuardian)null);
            server.Dispose();
            // The input layer goes back to 0 so the next test's taps start at the bottom layer.
            TelteLor.InputModule.layer = 0;
        }

        /// <summary>
        /// Thirty frames run after each tap, so the screen's reaction is in place before the next
        /// lookup or assertion.
        /// </summary>
        static void Tap(Component c) { Ui.Tap(c.transform.position); Engine.Step(30); }

        /// <summary>
        /// Array.Find returns null when no region has the index, so a wrong index ends in a
        /// NullReferenceException rather than a failed assertion.
        /// </summary>
        static UI_Expedition_Area Region(int index) { return Array.Find(UI_Expedition.instance.GetRegions(), a => a.region_index == index); }

        /// <summary>
        /// The item can still be null right after a region opens, which is why callers wait for it
        /// to be non-null.
        /// </summary>
        static UI_Expedition_Item Mission(int slot) { return UI_Expedition.instance.FindItem(slot); }

        [Fact]
        public void ARegionOpensOnlyAfterTheOnesBeforeIt()
        {
            Assert.Equal(UI_Expedition_Area.RegionState.can_open, Region(1).state);
            // Region 2 is closed while region 1 is unopened. Opening regions in order is what this
            // test checks.
            Assert.False(UI_Expedition.instance.CanOpenRegion(2));
            Tap(Region(1).btn_open);
            // Opening waits on the server's answer, so the state is polled rather than read right
            // after the tap.
            Assert.True(Ui.Until(() => Region(1).state == UI_Expedition_Area.RegionState.opened));
            Assert.True(UI_Expedition.instance.CanOpenRegion(2));
            Assert.Equal(UI_Expedition_Area.RegionState.can_open, Region(2).state);
            Assert.Equal(2, Region(1).items.Count);
        }

        /// <summary>The deck's level 3 guardian sent on the first region's mission, finished for cash, and its claim opened (before_claim: run first, the claim not awaited).</summary>
        static UI_Expedition_Claim SendAndClaim(int mission, Action before_claim = null)
        {
            Tap(Region(1).btn_open);
            // Waits for both conditions, because the item may not exist yet when the tap returns.
            Assert.True(Ui.Until(() => Mission(mission) != null && Mission(mission).IsOpened));

            Tap(Mission(mission).col);
            UI_Expedition_Select select = UI_Expedition_Select.instance;
            // Guardian slots are only searched once the select screen's loading indicator has
            // hidden.
            Assert.True(Ui.Until(() => !select.loading.gameObject.activeSelf));
            UI_Expedition_GuardianSlot slot = select.FindGuardianSlot(GuardianManager.instance.GetGuardian(1));
            Tap(slot.col);
            Tap(select.guardian_desc.btn_select_matrial.btn);
            // Choosing the guardian raises a yes/no popup, and it must be confirmed before the
            // guardian counts as registered.
            Tap(GarriNex.Popup.UI_Popup.instance.btn_yes);
            Assert.True(select.bundle.IsRegister(slot.guardian));
            Tap(select.bundle.btn_send);
            Assert.True(Ui.Until(() => Mission(mission).IsRunning && !select.gameObject.activeSelf));

            Tap(Mission(mission).col);
            Tap(select.bundle.btn_instant_finish);
            // The item's state is an int, so the enum is cast to compare them.
            Assert.True(Ui.Until(() => Mission(mission).UserMission.state == (int)A.GuardianExpedition.ExpeditionMission.State.completed && !select.gameObject.activeSelf));

            // Runs after the mission completes but before the claim tap, so a test can change the
            // server state that the claim request will meet.
            before_claim?.Invoke();
            Tap(Mission(mission).col);
            UI_Expedition_Claim claim = UI_Expedition_Claim.instance;
            // When before_claim is given, the || short-circuits and the claim is not awaited,
            // because such callers expect the claim to fail.
            Assert.True(before_claim != null || Ui.Until(() => claim.scale_pivot.gameObject.activeSelf));
            return claim;
        }

        [Fact]
        public void AGuardianSentOnAMissionComesBackWithItsRewardAndALevel()
        {
            UI_Expedition_Claim claim = SendAndClaim(1002);
            // GetField returns null if ready_datas is renamed or removed, and the test then fails
            // with a NullReferenceException.
            IDictionary rewards = (IDictionary)typeof(UI_Expedition_Claim).GetField("ready_datas", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(claim);
            Assert.True(rewards.Contains("3:3001:1"));
            // The claim keeps the guardian's level from before the mission (3), while the guardian
            // itself now reads 4.
            Assert.Equal((3, 4), (Level(claim), GuardianManager.instance.GetGuardian(1).GetCurrentLevel()));

            Assert.True(Ui.Until(() => claim.btn_accept.gameObject.activeSelf));
            Tap(claim.btn_accept);
            Assert.True(Ui.Until(() => Mission(1002).IsOpened && !claim.gameObject.activeSelf));
        }

        [Fact]
        public void AClaimTheServerRefusesClosesWithItsErrorAndGivesTheMapBack()
        {
            int layer = TelteLor.InputModule.layer;
            // Emptying the account's missions on the server before the claim tap makes the claim
            // request fail.
            UI_Expedition_Claim claim = SendAndClaim(1002, () => server.State.Accounts["4100000101:android"].ExpeditionMissions.Clear());
            Assert.True(Ui.Until(() => !claim.gameObject.activeSelf && GarriNex.Popup.UI_Popup.instance.gameObject.activeSelf));
            Tap(GarriNex.Popup.UI_Popup.instance.btn_ok);
            // The layer saved before the claim must come back after the error popup, proving the
            // closed claim released its input layer.
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == layer));
        }

        [Fact]
        public void AClaimedGoldRewardFliesOnAfterTheClaimClosesAndTheMoneyBarShowsTheServersGold()
        {
            UI_Expedition_Claim claim = SendAndClaim(1001);
            Assert.True(Ui.Until(() => claim.btn_accept.gameObject.activeSelf));
            Tap(claim.btn_accept);
            TextLabel coin = UI_MoneyInfo.instance.coin.GetComponent<TextLabel>();
            // N0 formats the server's gold with group separators, which must match the label. The
            // wait covers the reward still flying after the claim closes.
            Assert.True(Ui.Until(() => !claim.gameObject.activeSelf && coin.text == server.State.Accounts["4100000101:android"].Gold.ToString("N0")));
            Assert.Equal("1,200", coin.text);
        }

        [Fact]
        public void AFriendsGuardianInThePickIsDescribedWithItsOwnersNickname()
        {
            // Bora's leader guardian may assist (the friends' guardians loaded); her data comes with the friend request.
            A.GameServerClient.GetInstance().StartCoroutine(A.GameServerClient.GetInstance().LoadFriendGuardians(new TelteLor.MiniJSON.JsonDic()));
            // The friend guardians load as a coroutine, so the test waits until the friend list is
            // non-empty.
            Assert.True(Ui.Until(() => A.GameServerClient.GetInstance().GetSession().GetFriendModule().GetFriendInfo().GetFriendPVs().Count > 0));
            A.GameServerClient.GetInstance().StartCoroutine(A.GameServerClient.GetInstance().load_friend_info_player_characters_req("4100000102", "android", new TelteLor.MiniJSON.JsonDic()));
            // The second request adds the friend account's record under the key
            // 4100000102:android, which the guardian pick reads.
            Assert.True(Ui.Until(() => A.GameServerClient.GetInstance().friend_store.additional_info.ContainsKey("4100000102:android")));
            Tap(Region(1).btn_open);
            Assert.True(Ui.Until(() => Mission(1002) != null && Mission(1002).IsOpened));
            Tap(Mission(1002).col);
            UI_Expedition_Select select = UI_Expedition_Select.instance;
            Assert.True(Ui.Until(() => !select.loading.gameObject.activeSelf));
            // The friend's slot is the only one with a non-null friends field.
            UI_Expedition_GuardianSlot friend = Array.Find(select.GetComponentsInChildren<UI_Expedition_GuardianSlot>(), s => s.friends != null);
            Tap(friend.col);
            Assert.Equal(MultiLangTable.GetString("FRIEND_GUARDIAN_OWNER_DESC", "Bora"), select.guardian_desc.friend_desc.text);
        }

        static int Level(UI_Expedition_Claim claim)
        {
            // Reads the claim's private my_member_pre_infos array and takes entry 0, the first
            // member. The element type is not public, so its level field is read by reflection
            // too.
            Array infos = (Array)typeof(UI_Expedition_Claim).GetField("my_member_pre_infos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(claim);
            object info = infos.GetValue(0);
            return (int)info.GetType().GetField("level").GetValue(info);
        }
    }
}
