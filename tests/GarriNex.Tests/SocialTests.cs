using System;
using System.Linq;
using GarriNex.MainUI;
using GarriNex.Popup;
using RenreliaPlugin;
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
            TelteLor.InputModule.layer = 0;
            server = GameServer.Server.Start();
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
        }

        /// <summary>Boots as the platform member (the seed's guild leader Areum by default) into the town.</summary>
        void BootAs(long memberNo = 4100000101L)
        {
            Platform.S.DeviceMemberNo = memberNo;
            new GameObject("AppControl").AddComponent<AppControl>();
            Assert.True(Ui.Until(() => MainControl.instance != null && AppControl.instance.IsServerLoginSuccess()));
            Engine.Step(2);
        }

        // The screens a test leaves open keep the input layers they took.
        public void Dispose() { server.Dispose(); TelteLor.InputModule.layer = 0; }

        static void Tap(Component c) { Ui.Tap(c.transform.position); }

        [Fact]
        public void ANoticeHiddenForTodayStaysHiddenWithin24HoursAndShowsAfter()
        {
            BootAs();
            UI_ImageNotice notice = UI_MenuShortCut.instance.image_notice;
            Tap(UI_MenuShortCut.instance.btn_notice);
            Assert.True(Ui.Until(() => notice.gameObject.activeSelf));
            Tap(notice.btn_no_today);
            Assert.True(notice.icon_check.gameObject.activeSelf);
            Tap(notice.btn_close);
            Assert.True(Ui.Until(() => !notice.gameObject.activeSelf));

            string key = EncryptUtils.EncryptMD5("notice/event_1.png");
            Tap(UI_MenuShortCut.instance.btn_notice);
            Engine.Step(30);
            Assert.False(notice.gameObject.activeSelf);

            PlayerPrefs.SetString(key, DateTime.UtcNow.AddHours(-25).ToString("yyyy-MM-dd HH:mm:ss"));
            Tap(UI_MenuShortCut.instance.btn_notice);
            Assert.True(Ui.Until(() => notice.gameObject.activeSelf));
            Tap(notice.btn_close);
            Assert.True(Ui.Until(() => !notice.gameObject.activeSelf));
        }

        [Fact]
        public void TheLeaderSetsAGradesPermissionsFromTheTickedBoxes()
        {
            BootAs();
            Tap(UI_MenuShortCut.instance.btn_guild);
            UI_GuildSettingPage_Grade page = UI_Guild.instance.page_grade;
            Assert.True(Ui.Until(() => page.gameObject.activeSelf && !page.is_loading));
            Assert.Equal("Officer", page.gradeViews[1].txt_grade_name.text);

            Tap(page.gradeViews[1].btn_modify);
            UI_Popup_GuildGradeSetting popup = UI_Popup_GuildGradeSetting.instance;
            // Officer holds permission 3: bits 0 and 1 ticked, bit 3 not; the box of index -1 is hidden.
            Assert.Equal(new[] { true, true, false }, popup.check_rights.Take(3).Select(cb => cb.Check));
            Assert.False(popup.check_rights[3].active);
            Tap(popup.check_rights[0].btn);
            Tap(popup.check_rights[2].btn);
            Tap(popup.btn_accept);
            Assert.True(Ui.Until(() => !popup.gameObject.activeSelf));
            JsonNodeGrade(2, 2 | 8);
            Assert.Equal(10, GuildData_Loader.instance.GetGradePermission(2));
        }

        [Fact]
        public void AUserWithNoGuildSeesTheGuildsThatInvitedThem()
        {
            BootAs(4100000103L);
            Tap(UI_MenuShortCut.instance.btn_guild);
            Assert.True(Ui.Until(() => UI_GuildSearch.instance.gameObject.activeSelf));
            UI_GuildListBoard board = UI_GuildSearch.instance.page_invited.GetComponent<UI_GuildListBoard>();
            // The page asks for the user's guild unforced, so it waits for the next polling (5 minutes after the guild screen's load).
            Assert.True(Engine.RunUntil(() => board.Count == 2, 30000));
            Assert.Equal(new[] { "Garri Knights", "Sky Riders" }, board.GetComponentsInChildren<UI_GuildListBoard_Item>().Where(i => i.guild != null).Select(i => i.txt_name.text));
            Assert.False(board.no_list_exist.gameObject.activeSelf);
            Assert.False(UI_Guild.instance.gameObject.activeSelf);
        }

        [Fact]
        public void AFriendSearchListsTheOtherUsersOfTheNameNewestLoginFirst()
        {
            BootAs();
            Tap(UI_MenuShortCut.instance.btn_friend);
            Tap(UI_FriendInfo.instance.btn_search);
            Input.InjectText("a");
            Input.InjectKeyDown(KeyCode.Return);
            Assert.True(Ui.Until(() => UI_FriendSearchResult.instance != null && UI_FriendSearchResult.instance.gameObject.activeSelf));
            UI_FriendSearchResult found = UI_FriendSearchResult.instance;
            // Not the user (Areum), nor Eunji; Dami, away for 30 days, last.
            Assert.Equal(new[] { "Bora", "Chan" }, found.search_datas.Take(2).Select(d => d.char_name).OrderBy(n => n));
            Assert.Equal(("Dami", 6), (found.search_datas[2].char_name, found.search_datas[2].char_level));
            Assert.Equal(3, found.scroll_root.GetComponentsInChildren<UI_FriendInfo_Item>().Length);
            Assert.Equal("\"a\"", found.searh_name.text);
        }

        void JsonNodeGrade(int grade, int permission)
        {
            GameServer.Account me = server.State.Accounts["4100000101:android"];
            var answer = server.Handle("get_guild_permission_req", "{}", server.State.Sessions.First(p => p.Value == me.Key).Key);
            Assert.Contains(answer["permission_list"].AsArray(), g => (int)g["grade"] == grade && (int)g["permission"] == permission);
        }

        [Fact]
        public void APackageIsRefusedUnpaidAndBoughtOnceWhenThePaymentSucceeds()
        {
            BootAs();
            GameServer.Account me = server.State.Accounts["4100000101:android"];
            Tap(UI_MenuShortCut.instance.btn_shop);
            UI_PremiumShop shop = UI_PremiumShop.instance;
            // The categories are the products' own (1: gems, 3: packages); a tap on one lists its products.
            Assert.Equal(new[] { 1, 3 }, shop.category_board.items.Select(i => ((UI_CashShopCategorySlot)i).category_index));
            Tap(shop.category_board.items[1].col);
            UI_CashShopItemPackage package = (UI_CashShopItemPackage)shop.product_board.items.Single();
            Assert.Equal(MultiLangTable.GetString("SHOP_PACKAGE_MAIN"), package.txt_name.text);
            Assert.Equal(2, shop.category_board.items.Length);

            Tap(package.btn_buy);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Equal(MultiLangTable.GetString("POPUP_PURCHASE_FAILED"), UI_Popup.instance.txt_message.text);
            Assert.Equal((100L, 1000), (me.Cash, me.Gold));
            Tap(UI_Popup.instance.btn_ok);

            Platform.S.PurchasesSucceed = true;
            Tap(package.btn_buy);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Equal(MultiLangTable.GetString("POPUP_PURCHASE_COMPLETE"), UI_Popup.instance.txt_message.text);
            // The package's cash and gold, and its VIP points (30 + 10) past the second threshold.
            Assert.Equal((400L, 6000, 2), (me.Cash, me.Gold, (int)me.Vip["vip_level"]));
            Assert.Equal(400L, A.ahb.kxx().sws().cash);
            Tap(UI_Popup.instance.btn_ok);
            // It is sold once.
            Tap(package.btn_buy);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Equal(MultiLangTable.GetString("POPUP_SEND_REQ_ERROR", "purchase limit"), UI_Popup.instance.txt_message.text);
        }
    }
}
