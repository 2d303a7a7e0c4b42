/*
 * Tests the 2+1 package set popup, opened from the HUD for the seeded account on a fresh game
 * server. Its packages are bought through the platform's payment once Platform.S.PurchasesSucceed
 * is set. The constructor leaves the popup open for each test. Held reads item totals from the
 * server's copy of the character, so checks compare before and after rather than absolute stocks.
 * Dispose stops the server and resets the input layer.
 */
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
    /// <summary>The shop's 2+1 package set from the town's menu: its packages bought through the platform's payment, then its bonus.</summary>
    public class PackageSetTests : IDisposable
    {
        readonly GameServer.Server server;
        readonly GameServer.Account me;

        public PackageSetTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            Sdk.StartTown(server);
            // The seeded account StartTown signs in with.
            me = server.State.Accounts["4100000101:android"];
            Tap(UI_MenuShortCut.instance.btn_package);
            Assert.True(Ui.Until(() => UI_Popup_PackageSet.IsShow()));
        }

        public void Dispose() { server.Dispose(); TelteLor.InputModule.layer = 0; }

        static void Tap(Component c) { Ui.Tap(c.transform.position); }

        /// <summary>
        /// Sums count across all stacks of that ref id on the last played character.
        /// </summary>
        int Held(int refId) { return me.FindPc(me.LastPlayedPc).Data["items"].AsArray().Where(i => (int)i["item_ref_id"] == refId).Sum(i => (int)i["count"]); }

        /// <summary>
        /// Taps buy, waits for the result popup, checks its localized key, and closes it.
        /// </summary>
        void Buy(UI_CashShopItemPackage package, string answer)
        {
            Tap(package.btn_buy);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Equal(MultiLangTable.GetString(answer), UI_Popup.instance.txt_message.text);
            Tap(UI_Popup.instance.btn_ok);
        }

        [Fact]
        public void AHeldSlotOpensItsTooltipUntilReleased()
        {
            UI_Popup_PackageSet set = UI_Popup_PackageSet.instance;
            // A touch at the first slot's board: Began opens the tooltip (potion 3002, "x2") and
            // Ended closes it.
            Touch At(TouchPhase phase) { return new Touch { position = Camera.main.WorldToScreenPoint(set.packages[0].package_slots[0].board.transform.position), phase = phase, tapCount = 1 }; }
            Input.InjectTouches(At(TouchPhase.Began));
            Engine.Step(2);
            Assert.True(set.tooltip_root.gameObject.activeSelf);
            A.GameItem potions = new A.GameItem();
            potions.SetData(3002, 2);
            Assert.Equal((potions.GetName(), "x2"), (set.tooltip_root.txt_name.text, set.tooltip_root.txt_desc.text));
            Input.InjectTouches(At(TouchPhase.Ended));
            Engine.Step(2);
            Assert.False(set.tooltip_root.gameObject.activeSelf);
        }

        [Fact]
        public void BothPackagesPaidGiveTheirItemsAndTheBonusIsClaimedOnce()
        {
            UI_Popup_PackageSet set = UI_Popup_PackageSet.instance;
            // Its name, and the store's price once the store answers, the cash shop never opened.
            Assert.Equal("물약 패키지", set.packages[0].txt_name.text);
            // The price comes from the store's answer, hence the wait.
            Assert.True(Ui.Until(() => set.packages[0].txt_price.text == "3,300"));
            int potions = Held(3002), stones = Held(5001), summons = Held(5002);
            Platform.S.PurchasesSucceed = true;
            Buy(set.packages[0], "POPUP_PURCHASE_COMPLETE");
            // The first package leaves the server at 2000 gold and adds 2 potions.
            Assert.Equal((2000, potions + 2), (me.Gold, Held(3002)));
            // One package bought: the bonus still asks for both.
            Assert.False(set.btn_bonus_claim.gameObject.activeSelf);
            Buy(set.packages[1], "POPUP_PURCHASE_COMPLETE");
            Assert.Equal(stones + 3, Held(5001));
            // With both packages bought, the bonus button is shown and enabled.
            Assert.True(set.btn_bonus_claim.gameObject.activeSelf && set.btn_bonus_claim.btn_enable);

            Tap(set.btn_bonus_claim);
            Assert.True(Ui.Until(() => UI_Popup_CommonReward.instance.gameObject.activeSelf));
            // The summon stone, and 500 gold (product type 10) shown as gold.
            UI_Popup_CommonReward reward = UI_Popup_CommonReward.instance;
            // The bonus adds one summon stone and 500 gold, 2000 to 2500.
            Assert.Equal((summons + 1, 2500), (Held(5002), me.Gold));
            // Slot 1 shows the gold as the first reward icon with count "500".
            Assert.Equal((reward.reward_icons[0], "500"), (reward.slots[1].icon.texture, reward.slots[1].stock_count.text));
            Tap(UI_Popup_CommonReward.instance.btn_ok);
            // Claimed: the button stays, greyed and off.
            Assert.True(Ui.Until(() => !set.btn_bonus_claim.btn_enable));
            Assert.True(set.btn_bonus_claim.gameObject.activeSelf);
        }
    }
}
