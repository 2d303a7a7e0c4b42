/*
 * Tests the character's bag, shop and item requests against a fresh game server that each test
 * starts. The constructor boots the SDK, starts the server and enters the town. Each test then
 * drives requests directly through Run, or taps popups, and checks the client session and
 * sometimes the server's account. Run blocks until a request coroutine ends and hands back the
 * JSON dictionary that coroutine filled. Dispose stops the server and puts the input layer back to
 * 0, so popups left open do not carry their input layer into the next test. Expected amounts build
 * on the seeded 1000 gold and 100 cash.
 */
using System;
using System.Collections;
using System.Linq;
using A;
using GarriNex.MainUI;
using GarriNex.Popup;
using RenreliaPlugin;
using TelteLor.MiniJSON;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The character's items after the boot, and the item requests on the server stand-in.</summary>
    public class ItemTests : IDisposable
    {
        /// <summary>
        /// One server per test instance; StartTown needs it running, so it is started after
        /// Sdk.Boot and before entering the town.
        /// </summary>
        readonly GameServer.Server server;

        public ItemTests()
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

        static CharacterItems Inventory { get { return MainControl.instance.GetCharModel().char_data.GetBag(); } }

        /// <summary>
        /// Creates the dictionary the request writes into and starts the routine on the client's
        /// coroutine host, wrapped in Then so a flag flips at its end. Ui.Until pumps frames until
        /// the flag is set, and the test fails if Until reports false. Callers read "result" from
        /// the returned dictionary.
        /// </summary>
        static JsonDic Run(Func<JsonDic, IEnumerator> routine)
        {
            JsonDic result = new JsonDic();
            bool done = false;
            GameServerClient.GetInstance().StartCoroutine(Then(routine(result), () => done = true));
            Assert.True(Ui.Until(() => done));
            return result;
        }

        /// <summary>
        /// Yielding the inner enumerator makes the coroutine runner finish it first, so done runs
        /// only after the request's last step.
        /// </summary>
        static IEnumerator Then(IEnumerator routine, Action done)
        {
            yield return routine;
            done();
        }

        [Fact]
        public void EquipOfAnotherClassesItemIsRefused()
        {
            // Item 102 is for another class: the server refuses it, and slot 1 still holds 101, so
            // nothing changed locally.
            Assert.Equal("not for this class", Run(r => GameServerClient.GetInstance().EquipItem(102L, r)).GetString("result"));
            Assert.Equal(101, Inventory.GetEquippedBySlot()[1].GetItemUid());
        }

        [Fact]
        public void ShopsLockedSlotOpensForCashFromItsPopup()
        {
            // Loads the shop into the session first, because the popup and the opened_slot_index
            // check read it.
            Run(r => GameServerClient.GetInstance().LoadGoblinShop(r));
            long cash = GameServerClient.GetInstance().GetSession().cash;
            // Shop 1, slot 4: the same pair the opened_slot_index check and the later
            // BuyGoblinShopItem(1, 4) use.
            UI_Popup_Buy.Spawn_GoblinShopOpenSlot(1, 4, 1);
            // Frames for the popup to come up before its OK button is tapped.
            Engine.Step(30);
            Tap(UI_Popup_Buy.instance.btn_ok);
            Assert.True(Ui.Until(() => GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetGoblinShops().GetNormalShop().opened_slot_index == 4));
            // Opening the slot costs 50 cash.
            Assert.Equal(cash - 50, GameServerClient.GetInstance().GetSession().cash);
            // Buying from the slot just opened succeeds, which shows the server recorded the
            // opening too.
            Assert.Equal("ok", Run(r => GameServerClient.GetInstance().BuyGoblinShopItem(1, 4, r)).GetString("result"));
        }

        [Fact]
        public void ShopRefreshDrawsTheNextProductsForCashUntilNoneIsLeft()
        {
            Tap(UI_MenuShortCut.instance.btn_goblin_shop);
            UI_Shop shop = UI_Shop.instance;
            Assert.True(Ui.Until(() => shop.root_normal_shop.gameObject.activeSelf));
            // Lets the shop settle before cash is read, so the refresh cost is measured from here.
            Engine.Step(20);
            long cash = GameServerClient.GetInstance().GetSession().cash;
            Tap(shop.btn_refresh);
            // A second OK while the first one's request runs refreshes nothing more.
            Ui.Tap(UI_Popup_Buy.instance.btn_ok.transform.position);
            Ui.Tap(UI_Popup_Buy.instance.btn_ok.transform.position);
            Assert.True(Ui.Until(() => !UI_Popup_Buy.instance.gameObject.activeSelf));
            // Both OKs together cost one refresh: 10 cash and refresh_count 1.
            Assert.Equal((cash - 10, 1), (GameServerClient.GetInstance().GetSession().cash, GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetGoblinShops().GetNormalShop().refresh_count));
            Assert.Equal(3001, GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetGoblinShops().GetNormalShop().GetProductArray()[0].product_id);
            Tap(shop.btn_close);
            Assert.True(Ui.Until(() => !shop.gameObject.activeSelf));
            // The next two refreshes cost 20 and 30, for 60 cash in all; a fourth is refused with
            // "no refresh left".
            Run(r => GameServerClient.GetInstance().RefreshGoblinShop(1, r));
            Run(r => GameServerClient.GetInstance().RefreshGoblinShop(1, r));
            Assert.Equal(cash - 10 - 20 - 30, GameServerClient.GetInstance().GetSession().cash);
            Assert.Equal("no refresh left", Run(r => GameServerClient.GetInstance().RefreshGoblinShop(1, r)).GetString("result"));
        }

        /// <summary>
        /// Steps 5 frames after the tap so its handlers have run before the next check;
        /// MainSceneTests' Tap steps none.
        /// </summary>
        static void Tap(Component c) { Ui.Tap(c.transform.position); Engine.Step(5); }

        [Fact]
        public void StackCountSellsTheChosenCountAtTheItemsPrice()
        {
            UI_Popup_StackCount popup = UI_Popup_StackCount.instance;
            popup.Show(Inventory.FindItemByIntUid(104));
            Engine.Step(5);
            // Three pluses and one minus leave a count of 2; at 10 gold each that prices at 20.
            Tap(popup.btn_plus); Tap(popup.btn_plus); Tap(popup.btn_plus); Tap(popup.btn_minus);
            Assert.Equal(("2", "20"), (popup.txt_count.text, popup.txt_price.text));

            Tap(popup.btn_ok);
            // The stack of 104 drops to 1 once two are sold.
            Assert.True(Ui.Until(() => Inventory.FindItemByIntUid(104).GetCount() == 1));
            Assert.Equal(1000 + 2 * 10, GameServerClient.GetInstance().GetSession().GetGold());
            // The 20 gold reaches both the client session and the server's account.
            Assert.Equal(1000 + 2 * 10, server.State.Accounts["4100000101:android"].Gold);
        }

        [Fact]
        public void DecomposeFromStartToTakeWithTheInstantFinishCash()
        {
            // Starting on item 111 takes it out of the bag, costs 80 gold and runs for 25 minutes.
            Assert.Equal("ok", Run(r => GameServerClient.GetInstance().StartDecompose(r, 111L, 1)).GetString("result"));
            Decomposition decompose = MainControl.instance.GetCharModel().char_data.GetDecomposition();
            Assert.True(decompose.IsDecomposing());
            Assert.Equal(25.0, decompose.GetMinutes());
            Assert.Null(Inventory.FindItemByIntUid(111));
            Assert.Equal(1000 - 80, GameServerClient.GetInstance().GetSession().GetGold());
            // Taking the result before the time is up is refused.
            Assert.Equal("not finished", Run(r => GameServerClient.GetInstance().TakeDecomposeResult(r, 111L)).GetString("result"));

            // Buy-now for 3 ruby on item 111. The OK spends 3 cash (100 to 97), which finishes the
            // decomposition so the take succeeds.
            UI_Popup_Buy.Spawn_BuyNowComplete(UI_Popup_Buy.MsgBoxType.Decompose, new System.Collections.Generic.Dictionary<string, long> { ["ruby"] = 3, ["item_uid"] = 111 });
            Engine.Step(5);
            Tap(UI_Popup_Buy.instance.btn_ok);
            Assert.True(Ui.Until(() => GameServerClient.GetInstance().GetSession().cash == 100 - 3));

            Assert.Equal("ok", Run(r => GameServerClient.GetInstance().TakeDecomposeResult(r, 111L)).GetString("result"));
            Assert.False(decompose.IsDecomposing());
            // The three pieces join the bag's four.
            Assert.Equal(4 + 3, Inventory.FindItemByIntUid(109).GetCount());
        }

        [Fact]
        public void AnExpandWithoutEnoughCashIsRefused()
        {
            // With 5 cash on the server the expand is refused: an error popup shows, and
            // inventory_size stays 13.
            server.State.Accounts["4100000101:android"].Cash = 5;
            UI_Popup_Buy.Spawn_ExpandInventory();
            Engine.Step(5);
            Tap(UI_Popup_Buy.instance.btn_ok);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Equal(13, MainControl.instance.GetCharModel().char_data.inventory_size);
            Assert.Contains("not enough cash", UI_Popup.instance.txt_message.text);
        }

        [Fact]
        public void SocketManageTakesTheSelectedStoneIntoTheBag()
        {
            UI_Popup_SocketManage popup = UI_Popup_SocketManage.instance;
            // Socket 0 of item 111 holds stone 5004. Selecting that socket and unequipping puts
            // the stone in the bag as uid 120 and empties the socket on the item and in the popup.
            popup.Show(Inventory.FindItemByIntUid(111));
            Engine.Step(5);
            Assert.Equal(5004, popup.socket_slots[0].game_item.item_ref_id);
            Tap(popup.btn_sockets[0]);
            Tap(popup.btn_unequip);

            Assert.True(Ui.Until(() => Inventory.FindItemByIntUid(120) != null));
            Assert.Null(Inventory.FindItemByIntUid(111).sockets[0]);
            Assert.Null(popup.socket_slots[0].game_item);
        }

        [Fact]
        public void UsingAPotionGivesItsEnergyUpToTheMaximumAndTakesOne()
        {
            // Energy is set to 25 on the server; using potion 104 leaves it at 30 and the stack
            // goes from 3 to 2.
            server.State.Accounts["4100000101:android"].Pcs[0]["energy"] = 25;
            Assert.Equal("ok", Run(r => GameRoot.instance.ItemUseConsumables(104, r)).GetString("result"));
            Assert.Equal(30, MainControl.instance.GetCharModel().char_data.energy);
            Assert.Equal(2, Inventory.FindItemByIntUid(104).GetCount());
        }

        [Fact]
        public void OpeningAChestPutsAStackableItemOnTheBagsStackAndAnotherUnderANewUid()
        {
            // The answer's item_count list names where each drop went. The first stacks onto 105
            // (5 + 2); the second gets a new uid above 120 with ref id 4002. The chest 103 leaves
            // the bag.
            JsonDic r = Run(p => GameRoot.instance.ChestOpen(103, -1, p));
            Assert.Equal("ok", r.GetString("result"));
            Assert.Null(Inventory.FindItemByIntUid(103));
            long[] uids = r.GetArray("item_count").Select(e => ((JsonDic)e).GetLong("item_uid")).ToArray();
            Assert.Equal((105L, 5 + 2), (uids[0], Inventory.FindItemByIntUid(105).GetCount()));
            Assert.True(uids[1] > 120);
            Assert.Equal(4002, Inventory.FindItem(uids[1]).item_ref_id);
        }
    }
}
