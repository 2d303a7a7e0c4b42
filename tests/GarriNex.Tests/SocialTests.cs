/*
 * Plays the town's social screens end to end: each test boots into town against a fresh game
 * server with Sdk.StartTown, taps controls through Tap, and waits with Ui.Until for screens to
 * open or close. Checks read both the UI widgets and the server's account records in server.State.
 * server.State.ClockOffset moves the server's clock to cross day limits. Run starts a request
 * directly and waits only until a result is written, unlike ServerTests' Run, which waits for the
 * routine to end. JsonNodeGrade asks the server's request handler for the guild grade permissions,
 * without going through the client.
 */
using System;
using System.Collections;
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
    /// <summary>Notices, guild grades, friend invitation rewards, messages and packages from the town's menu, on the server stand-in.</summary>
    public class SocialTests : IDisposable
    {
        readonly GameServer.Server server;

        public SocialTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            // Set before any test starts the town, so the client's GAMESVR requests reach this
            // server; ServeAssets has the same server answer asset requests.
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            Sdk.ServeAssets(server);
        }

        // The screens a test leaves open keep the input layers they took.
        public void Dispose() { server.Dispose(); TelteLor.InputModule.layer = 0; }

        /// <summary>
        /// Taps at the component's world position, so the tap goes to whatever input layer is on
        /// top at that point.
        /// </summary>
        static void Tap(Component c) { Ui.Tap(c.transform.position); }

        [Fact]
        public void ANoticeHiddenForTodayStaysHiddenWithin24HoursAndShowsAfter()
        {
            Sdk.StartTown(server);
            UI_ImageNotice notice = UI_MenuShortCut.instance.image_notice;
            Tap(UI_MenuShortCut.instance.btn_notice);
            Assert.True(Ui.Until(() => notice.gameObject.activeSelf));
            // Ticking "not today" shows the check mark, and closing then stores the hide time
            // under the key below.
            Tap(notice.btn_no_today);
            Assert.True(notice.icon_check.gameObject.activeSelf);
            Tap(notice.btn_close);
            Assert.True(Ui.Until(() => !notice.gameObject.activeSelf));

            // The key is the MD5 of the notice image's address, the key under which the notice
            // stores its hide time.
            string key = EncryptUtils.EncryptMD5("http://" + server.State.AssetAddress + "/notice/event_1.png");
            Tap(UI_MenuShortCut.instance.btn_notice);
            // After 30 steps the notice is still hidden, because the hide time is less than 24
            // hours old.
            Engine.Step(30);
            Assert.False(notice.gameObject.activeSelf);

            // Rewriting the stored time 25 hours back, in UTC and in this format, puts it past the
            // 24-hour limit, so the next tap shows the notice.
            PlayerPrefs.SetString(key, DateTime.UtcNow.AddHours(-25).ToString("yyyy-MM-dd HH:mm:ss"));
            Tap(UI_MenuShortCut.instance.btn_notice);
            Assert.True(Ui.Until(() => notice.gameObject.activeSelf));
            Tap(notice.btn_close);
            Assert.True(Ui.Until(() => !notice.gameObject.activeSelf));
        }

        [Fact]
        public void TheLeaderSetsAGradesPermissionsFromTheTickedBoxes()
        {
            Sdk.StartTown(server);
            Tap(UI_MenuShortCut.instance.btn_guild);
            UI_GuildSettingPage_Grade page = UI_Guild.instance.page_grade;
            // is_loading must also be false, because the grade names arrive with the page's
            // request.
            Assert.True(Ui.Until(() => page.gameObject.activeSelf && !page.is_loading));
            Assert.Equal("Officer", page.gradeViews[1].txt_grade_name.text);

            Tap(page.gradeViews[1].btn_modify);
            UI_Popup_GuildGradeSetting popup = UI_Popup_GuildGradeSetting.instance;
            // Officer holds permission 3: bits 0 and 1 ticked, bit 3 not; the box of index -1 is hidden.
            Assert.Equal(new[] { true, true, false }, popup.check_rights.Take(3).Select(cb => cb.Check));
            Assert.False(popup.check_rights[3].active);
            // Each tap toggles one bit: box 0 clears bit 0 and box 2 sets bit 3, so 3 - 1 + 8 =
            // 10, as checked on the server and in the loader.
            Tap(popup.check_rights[0].btn);
            Tap(popup.check_rights[2].btn);
            Tap(popup.btn_accept);
            Assert.True(Ui.Until(() => !popup.gameObject.activeSelf));
            JsonNodeGrade(2, 2 | 8);
            Assert.Equal(10, GuildData_Loader.instance.GetGradePermission(2));
            // The request's loading mark went with it.
            Assert.False(popup.tr_loading.gameObject.activeSelf);
        }

        [Fact]
        public void TheGuildsEquipmentEnchantBuffGivesItsDiscountUntilItsEndDate()
        {
            Sdk.StartTown(server);
            Assert.Equal(0, UI_Guild.GetEquipEnchantCostDiscountPercent());
            // The request's dictionary gains "result" when it is done; the buff raises the
            // discount to 10 percent, while no active buff exists for the arguments 5 and 0.
            JsonDic result = GuildData_Manager.instance.ReqGetGuildBuff(UI_Guild.SandBoxGuild);
            Assert.True(Ui.Until(() => result.ContainsKey("result")));
            Assert.Equal(10, UI_Guild.GetEquipEnchantCostDiscountPercent());
            Assert.Null(UI_Guild.SandBoxGuild.GetGuildBuffActiveRef(5, 0));

            // Parsing a buff whose end date is long past replaces the loaded one, and the discount
            // falls back to 0.
            UI_Guild.SandBoxGuild.ParseBuffs(new System.Collections.Generic.List<object> { new JsonDic { { "buff_ref_id", 1.0 }, { "end_date", "2000-01-01 00:00:00" } } });
            Assert.Equal(0, UI_Guild.GetEquipEnchantCostDiscountPercent());
        }

        [Fact]
        public void AUserWithNoGuildSeesTheGuildsThatInvitedThem()
        {
            // This is Chan's member number in ServerTests; the account has no guild, so the guild
            // button opens the search.
            Sdk.StartTown(server, 4100000103L);
            Tap(UI_MenuShortCut.instance.btn_guild);
            Assert.True(Ui.Until(() => UI_GuildSearch.instance.gameObject.activeSelf));
            UI_GuildListBoard board = UI_GuildSearch.instance.page_invited.GetComponent<UI_GuildListBoard>();
            // Listed at once, not after the guild polling's 5 minutes.
            float opened = Time.time;
            Assert.True(Ui.Until(() => board.Count == 2));
            // Time.time counts game time, so this bound shows that the invited list came with the
            // opening and not with a later poll.
            Assert.True(Time.time - opened < 60);
            // Board rows without a guild are skipped, and the two names must come in this order.
            Assert.Equal(new[] { "Garri Knights", "Sky Riders" }, board.GetComponentsInChildren<UI_GuildListBoard_Item>().Where(i => i.guild != null).Select(i => i.txt_name.text));
            Assert.False(board.no_list_exist.gameObject.activeSelf);
            Assert.False(UI_Guild.instance.gameObject.activeSelf);
        }

        [Fact]
        public void AFriendSearchListsTheOtherUsersOfTheNameNewestLoginFirst()
        {
            Sdk.StartTown(server);
            Tap(UI_MenuShortCut.instance.btn_friend);
            Tap(UI_FriendInfo.instance.btn_search);
            Input.InjectText("a");
            Input.InjectKeyDown(KeyCode.Return);
            // The result screen may not exist yet, so it is checked for null before activeSelf.
            Assert.True(Ui.Until(() => UI_FriendSearchResult.instance != null && UI_FriendSearchResult.instance.gameObject.activeSelf));
            UI_FriendSearchResult found = UI_FriendSearchResult.instance;
            // Not the user (Areum), nor Eunji; Dami, away for 30 days, last.
            Assert.Equal(new[] { "Bora", "Chan" }, found.search_datas.Take(2).Select(d => d.char_name).OrderBy(n => n));
            Assert.Equal(("Dami", 6), (found.search_datas[2].char_name, found.search_datas[2].char_level));
            // Three rows are built, one per result.
            Assert.Equal(3, found.scroll_root.GetComponentsInChildren<UI_FriendInfo_Item>().Length);
            // The search term is shown in quotes.
            Assert.Equal("\"a\"", found.searh_name.text);
            // Its close, beside the clipped list, takes the tap: the friends screen stays.
            Tap(found.GetComponent<PopupPanel>().synced_back_button);
            Assert.True(Ui.Until(() => !found.gameObject.activeSelf));
            Assert.True(UI_FriendInfo.instance.gameObject.activeSelf);
        }

        void JsonNodeGrade(int grade, int permission)
        {
            GameServer.Account me = server.State.Accounts["4100000101:android"];
            // server.Handle serves a request for a logged-in session, so the session key is looked
            // up by the account key; First throws if that account has no session.
            var answer = server.Handle("get_guild_permission_req", "{}", server.State.Sessions.First(p => p.Value == me.Key).Key);
            // Casting the JSON nodes to int lets each grade entry's grade and permission be
            // compared.
            Assert.Contains(answer["permission_list"].AsArray(), g => (int)g["grade"] == grade && (int)g["permission"] == permission);
        }

        [Fact]
        public void APackageIsRefusedUnpaidAndBoughtOnceWhenThePaymentSucceeds()
        {
            Sdk.StartTown(server);
            GameServer.Account me = server.State.Accounts["4100000101:android"];
            Tap(UI_MenuShortCut.instance.btn_shop);
            UI_PremiumShop shop = UI_PremiumShop.instance;
            // The categories are the products' own (10: gems, 30: packages), each with its title; a tap on one lists its products.
            Assert.Equal(new[] { "보석", "패키지" }, shop.category_board.items.Select(i => ((UI_CashShopCategorySlot)i).category_name.text));
            // Tapping the second category lists its products, the first of which is the main
            // package.
            Tap(shop.category_board.items[1].col);
            UI_CashShopItemPackage package = (UI_CashShopItemPackage)shop.product_board.items[0];
            Assert.Equal(MultiLangTable.GetString("SHOP_PACKAGE_MAIN"), package.txt_name.text);
            Assert.Equal(2, shop.category_board.items.Length);

            // Purchases fail until Platform.S.PurchasesSucceed is set, so the first buy shows the
            // failure pop-up, and the server's 100 cash and 1000 gold stay unchanged.
            Tap(package.btn_buy);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Equal(MultiLangTable.GetString("POPUP_PURCHASE_FAILED"), UI_Popup.instance.txt_message.text);
            Assert.Equal((100L, 1000), (me.Cash, me.Gold));
            Tap(UI_Popup.instance.btn_ok);

            // From here the platform reports every purchase as paid.
            Platform.S.PurchasesSucceed = true;
            Tap(package.btn_buy);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Equal(MultiLangTable.GetString("POPUP_PURCHASE_COMPLETE"), UI_Popup.instance.txt_message.text);
            // The package's cash and gold, and its VIP points (30 + 10) past the second threshold.
            Assert.Equal((400L, 6000, 2), (me.Cash, me.Gold, (int)me.Vip["vip_level"]));
            // The client session shows the same 400 cash as the server.
            Assert.Equal(400L, A.GameServerClient.GetInstance().GetSession().cash);
            Tap(UI_Popup.instance.btn_ok);
            // It is sold once.
            Tap(package.btn_buy);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            // The third buy is refused by the server with "purchase limit", shown inside the
            // send-error text.
            Assert.Equal(MultiLangTable.GetString("POPUP_SEND_REQ_ERROR", "purchase limit"), UI_Popup.instance.txt_message.text);
        }

        static JsonDic Run(Func<JsonDic, IEnumerator> routine)
        {
            JsonDic result = new JsonDic();
            // Nothing marks the routine's end, so the wait stops as soon as a result is written.
            A.GameServerClient.GetInstance().StartCoroutine(routine(result));
            Assert.True(Ui.Until(() => result.ContainsKey("result")));
            return result;
        }

        [Fact]
        public void TheLoginEventMarksTheDaysAttendedAndGivesEachDaysRewardOnce()
        {
            // Bora's account is a day old: the new user's event is open. The boot attends day 1.
            GameServer.Account me = server.State.Accounts["4100000102:android"];
            (int gold, long cash) = (me.Gold, me.Cash);
            // Gold and cash were read before the start, because the boot's attendance changes
            // them.
            Sdk.StartTown(server, 4100000102L);
            UI_NewUserLoginEvent ev = UI_NewUserLoginEvent.instance;
            Assert.True(Ui.Until(() => UI_Popup_CommonReward.instance.gameObject.activeSelf));
            // Day 1 pays 3 cash and marks only day 1; the close button stays disabled until the
            // reward pop-up is dismissed.
            Assert.Equal((1, cash + 3), (me.EventAttendanceDay, me.Cash));
            Assert.Equal(new[] { true, false }, ev.day_items.Take(2).Select(d => d.mark_root.gameObject.activeSelf));
            Assert.False(ev.btn_close.btn_enable);
            Tap(UI_Popup_CommonReward.instance.btn_ok);
            Assert.True(Ui.Until(() => ev.btn_close.btn_enable));
            Tap(ev.btn_close);
            Assert.True(Ui.Until(() => !ev.gameObject.activeSelf));
            // Once today's reward is taken, Check_n_Show returns false.
            Assert.False(UI_NewUserLoginEvent.Check_n_Show());

            // A second request on the same day is refused; one day of ClockOffset lets day 2 pay
            // 150 gold and makes Check_n_Show true again.
            Assert.Equal("already received today", Run(r => GarriNex.Net.NetControl.instance.req_ReqDailyEventAttendanceReward(r)).GetString("result"));
            server.State.ClockOffset = TimeSpan.FromDays(1);
            Assert.Equal("ok", Run(r => GarriNex.Net.NetControl.instance.req_ReqDailyEventAttendanceReward(r)).GetString("result"));
            Assert.True(UI_NewUserLoginEvent.Check_n_Show());
            Assert.True(Ui.Until(() => UI_Popup_CommonReward.instance.gameObject.activeSelf));
            Assert.Equal(new[] { true, true, false }, ev.day_items.Take(3).Select(d => d.mark_root.gameObject.activeSelf));
            Assert.Equal((2, gold + 150), (me.EventAttendanceDay, me.Gold));
        }

        [Fact]
        public void TheVipScreenShowsTheBenefitsLeftAndEachRanksPointsStillNeeded()
        {
            Sdk.StartTown(server);
            // Areum is VIP 1 with 30 points: rank 1's two benefits with their uses left, rank 2 (40 points) shown first.
            Tap(UI_MenuShortCut.instance.btn_vip);
            UI_PremiumClub club = UI_PremiumClub.instance;
            Assert.True(Ui.Until(() => club.gameObject.activeSelf));
            // Two benefit rows, one for each of rank 1's benefits.
            Assert.Equal(2, club.my_benefit.scroll_root.GetComponentsInChildren<UI_VipBenefit_Info_Item>().Length);
            UI_VipBenefit_Board board = club.rank_benefit;
            // Rank 2 needs 40 points, less the 30 held leaves 10; its reward is item 3002, not yet
            // received.
            Assert.Equal("10", board.txt_remain_need.text);
            Assert.Equal(3002, board.reward_slot.game_item.item_ref_id);
            Assert.False(board.reward_slot.sold_out.gameObject.activeSelf);
            Tap(board.btn_next);
            // Next shows the last rank, still 120 points away, and hides the next button.
            Assert.Equal("120", board.txt_remain_need.text);
            Assert.False(board.btn_next.gameObject.activeSelf);
            // Two taps back pass from the last rank to rank 2 and then to rank 1.
            Tap(board.btn_prev);
            Tap(board.btn_prev);
            // Rank 1 is reached: no points needed, its reward marked received, no rank below.
            Assert.False(board.txt_remain_need.gameObject.activeSelf);
            Assert.True(board.reward_slot.sold_out.gameObject.activeSelf);
            Assert.False(board.btn_prev.gameObject.activeSelf);
        }

        [Fact]
        public void APresentMessageIsReceivedOnceAndRefusedTheSecondTime()
        {
            Sdk.StartTown(server);
            GameServer.Account me = server.State.Accounts["4100000101:android"];
            Tap(UI_MenuShortCut.instance.btn_mail);
            // Finds a message's row by id; it gives null while the list is loading or after the
            // message is gone.
            Func<long, UI_Message_Item> row = id => UI_Message.instance.GetComponentsInChildren<UI_Message_Item>().FirstOrDefault(i => i.msg != null && i.msg.message_id == id);
            // Message 2 is marked new until it is opened.
            Assert.True(Ui.Until(() => row(2) != null && row(2).icon_new.gameObject.activeSelf));
            Tap(row(2).col);
            UI_ScrollMessage msg = UI_ScrollMessage.instance;
            Assert.True(Ui.Until(() => msg.gameObject.activeSelf && msg.frame_msg.gameObject.activeSelf));
            // The present holds 500 gold.
            Assert.Equal("500", msg.reward_item_count.text);
            // It opens in the quest pose, without the quest building's list.
            Assert.Equal(BgManager.Step.Quest, BgManager.instance.GetStep());
            Assert.Null(GameObject.Find("UI_QuestList"));
            // An unreceived present can't be deleted.
            Assert.False(msg.btn_delete.enabled);
            // A present offers its claim, not the sale's buy.
            Assert.False(msg.btn_buy.gameObject.activeInHierarchy);

            Tap(msg.btn_get);
            // Claiming pays 500 (1000 to 1500) on both the server and the session and shows the
            // check; a second tap pays nothing, and the direct request is refused.
            Assert.True(Ui.Until(() => me.Gold == 1500 && msg.icon_check.gameObject.activeSelf));
            Assert.Equal(1500, A.GameServerClient.GetInstance().GetSession().gold);
            Tap(msg.btn_get);
            Engine.Step(10);
            Assert.Equal(1500, me.Gold);
            Assert.Equal("already received", Run(r => UserSession.instance.RequestMessageOpen(2, r)).GetString("result"));

            // Received, it is deleted: the list comes back without it.
            Tap(msg.btn_delete);
            // Deleting asks for confirmation first.
            Tap(UI_Popup.instance.btn_yes);
            Assert.True(Ui.Until(() => !msg.gameObject.activeSelf && UI_Message.instance.gameObject.activeSelf && row(1) != null));
            Assert.Null(row(2));
            // The deleted message is also gone from the session's message_db.
            Assert.Null(A.GameServerClient.GetInstance().GetSession().message_db.Get(2));
            Tap(UI_Message.instance.btn_close);
            Assert.True(Ui.Until(() => !UI_Message.instance.gameObject.activeSelf));

            // A letter is only read; a present past its time is refused.
            Assert.Equal("ok", Run(r => UserSession.instance.RequestMessageOpen(1, r)).GetString("result"));
            // Opening letter 1 sets its read_state to 1 in the session.
            Assert.Equal(1, A.GameServerClient.GetInstance().GetSession().message_db.Get(1).read_state);
            // Four days on, present 3 is refused as expired.
            server.State.ClockOffset = TimeSpan.FromDays(4);
            Assert.Equal("expired", Run(r => UserSession.instance.RequestMessageOpen(3, r)).GetString("result"));
        }
    
        [Fact]
        public void ASaleOfferIsBoughtOnceForItsPriceAndItsItemsLikeAPresentsReachTheBag()
        {
            Sdk.StartTown(server);
            GameServer.Account me = server.State.Accounts["4100000101:android"];
            A.CharacterItems bag = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag();
            // Potions of ref 3002 are counted before present 3 is opened, which adds 3.
            int potions = bag.CountByRefId(3002);
            Assert.Equal("ok", Run(r => UserSession.instance.RequestMessageOpen(3, r)).GetString("result"));
            Assert.Equal(potions + 3, bag.CountByRefId(3002));
            Tap(UI_MenuShortCut.instance.btn_mail);
            Func<UI_Message_Item> sale = () => UI_Message.instance.GetComponentsInChildren<UI_Message_Item>().FirstOrDefault(i => i.msg != null && i.msg.message_id == 4);
            Assert.True(Ui.Until(() => sale() != null));
            Tap(sale().col);
            UI_ScrollMessage msg = UI_ScrollMessage.instance;
            Assert.True(Ui.Until(() => msg.frame_msg.gameObject.activeSelf));
            // The package's two products in their slots, at the premium product's price.
            Assert.Equal(new[] { true, true, false }, msg.product_slot.Select(p => p.gameObject.activeSelf));
            // The first product is 2000 gold, shown with a group separator.
            Assert.Equal("2,000", msg.product_slot[0].item_count.text);
            Assert.Equal("50", msg.txt_price.text);
            Assert.False(msg.btn_get.gameObject.activeInHierarchy);

            // Its ruby price is checked against the cash: short of it, the shop is offered instead.
            A.GameServerClient.GetInstance().GetSession().cash = 49;
            Tap(msg.btn_buy);
            Assert.Equal(MultiLangTable.GetString("POPUP_RUBY_SHORT_SHOP_DESCRIPTION"), UI_Popup.instance.txt_message.text);
            Tap(UI_Popup.instance.btn_no);
            A.GameServerClient.GetInstance().GetSession().cash = me.Cash;
            long cash = me.Cash;
            Tap(msg.btn_buy);
            // The buy goes through a confirmation pop-up.
            Tap(UI_Popup_BuyItem.instance.btn_ok);
            Assert.True(Ui.Until(() => msg.txt_sold_out.gameObject.activeSelf));
            // The purchase takes 50 cash, adds 2000 gold (1000 to 3000) and 2 potions, 5 in all
            // with the present's 3.
            Assert.Equal((cash - 50, 3000, potions + 5), (me.Cash, me.Gold, bag.CountByRefId(3002)));
            Assert.False(msg.btn_buy.enabled);
            // A direct second purchase is refused as sold out and charges nothing.
            Assert.Equal("sold out", Run(r => UserSession.instance.RequestBuyCallSales(4, r)).GetString("result"));
            Assert.Equal(cash - 50, me.Cash);
            // The window fades in once (the NPC fades in on its own), so its close ends it.
            Assert.DoesNotContain(true, Enumerable.Range(0, 60).Select(i => { Engine.Step(); return msg.popup_panel.IsFadingIn(); }).ToArray());
            Tap(msg.btn_close);
            Assert.True(Ui.Until(() => !msg.gameObject.activeSelf));
        }

        [Fact]
        public void TheInviteRewardsGoalAndGaugeFollowTheInvitedFriendsAndAReachedRewardIsClaimedOnce()
        {
            // Chan and Dami came in on Areum's invitation: the reward for 1 is claimable, 3 is the goal.
            Sdk.StartTown(server);
            GameServer.Account me = server.State.Accounts["4100000101:android"];
            Tap(UI_MenuShortCut.instance.btn_friend);
            Tap(UI_FriendInfo.instance.btn_invite_reward);
            UI_FriendInviteReward ev = UI_FriendInfo.instance.invite_reward;
            Assert.True(Ui.Until(() => ev.gameObject.activeSelf));
            // A guest's invitations are not counted until the account is mapped to Facebook.
            Assert.Equal("2/1", ev.txt_invite_counting.text);
            Assert.Equal(UI_FriendInviteReward.InviteRewardSlot.slot_state.Unreached, ev.slots[0].State);
            Tap(ev.btn_login_facebook);
            // Mapping the account closes the friends screen, so it is opened again.
            Assert.True(Ui.Until(() => RENRELIACore.GetInstance().GetLoginType() == RENRELIACore.RENRELIALoginType.FACEBOOK && !UI_FriendInfo.instance.gameObject.activeSelf));
            Tap(UI_MenuShortCut.instance.btn_friend);
            Tap(UI_FriendInfo.instance.btn_invite_reward);
            Assert.True(Ui.Until(() => ev.btn_go_to_invite.gameObject.activeSelf));
            Assert.Equal(new[] { UI_FriendInviteReward.InviteRewardSlot.slot_state.Claimable, UI_FriendInviteReward.InviteRewardSlot.slot_state.Unreached },
                ev.slots.Take(2).Select(o => o.State));
            Assert.Equal("2/3", ev.txt_invite_counting.text);
            // The gauge shows 2 of 3, within three decimal places.
            Assert.Equal(2f / 3f, ev.invite_gauge.cur_gauge, 3);

            int gold = me.Gold;
            Tap(ev.slots[0].btn_claim);
            Assert.True(Ui.Until(() => UI_Popup_CommonReward.instance.gameObject.activeSelf));
            // Claiming the first reward pays 50 gold and marks slot 0 claimed with its button
            // hidden; a repeat claim and the unreached goal of 3 are refused without paying.
            Assert.Equal(gold + 50, me.Gold);
            Assert.Equal(UI_FriendInviteReward.InviteRewardSlot.slot_state.Claimed, ev.slots[0].State);
            Assert.False(ev.slots[0].btn_claim.gameObject.activeSelf);
            Assert.Equal("already received", Run(r => AccountManager.GetInstance().ClaimInviteReward(1, r)).GetString("result"));
            Assert.Equal("not enough invited friends", Run(r => AccountManager.GetInstance().ClaimInviteReward(3, r)).GetString("result"));
            Assert.Equal(gold + 50, me.Gold);

            // A third friend comes in: the reward for 3 (30 cash) is claimed, and the money bar shows it once the pop-up closes.
            Tap(UI_Popup_CommonReward.instance.btn_ok);
            // Setting EventInvitedBy on Eunji's record counts a third invited friend, and the next
            // goal shown becomes 5.
            server.State.Accounts["4100000105:android"].EventInvitedBy = me.Key;
            Tap(UI_FriendInfo.instance.btn_invite_reward);
            Assert.True(Ui.Until(() => ev.slots[1].State == UI_FriendInviteReward.InviteRewardSlot.slot_state.Claimable));
            Assert.Equal("3/5", ev.txt_invite_counting.text);
            Tap(ev.slots[1].btn_claim);
            Assert.True(Ui.Until(() => UI_Popup_CommonReward.instance.gameObject.activeSelf));
            Tap(UI_Popup_CommonReward.instance.btn_ok);
            // The 100 cash plus the reward's 30 shows as 130 only after the pop-up has closed.
            Assert.True(Ui.Until(() => UI_MoneyInfo.instance.cash.GetComponent<TextLabel>().text == "130"));
        }
    }
}
