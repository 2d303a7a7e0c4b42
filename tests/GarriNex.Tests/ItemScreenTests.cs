using System;
using System.Collections.Generic;
using System.Linq;
using A;
using GarriNex.MainUI;
using GarriNex.Popup;
using RenreliaPlugin;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The item screens from the town, through their buttons, on the server stand-in.</summary>
    public class ItemScreenTests : IDisposable
    {
        readonly GameServer.Server server;
        readonly List<string> errors = new List<string>();

        public ItemScreenTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            Sdk.StartTown(server);
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            server.Dispose();
            TelteLor.InputModule.layer = 0;
        }

        void OnLog(string message, string trace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception) errors.Add(message + "\n" + trace);
        }

        static void Tap(Component c) { Ui.Tap(c.transform.position); }

        static TelteLor.MiniJSON.JsonDic Run(Func<TelteLor.MiniJSON.JsonDic, System.Collections.IEnumerator> routine)
        {
            TelteLor.MiniJSON.JsonDic result = new TelteLor.MiniJSON.JsonDic();
            bool done = false;
            GameServerClient.GetInstance().StartCoroutine(Then(routine(result), () => done = true));
            Assert.True(Ui.Until(() => done));
            return result;
        }

        static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, Action done)
        {
            yield return routine;
            done();
        }

        static CharacterItems Inventory { get { return MainControl.instance.GetCharModel().char_data.GetBag(); } }

        static UI_ItemSlot[] Slots(UI_ItemGrid grid)
        {
            return grid.scroll_root.GetComponentsInChildren<UI_ItemSlot>().Where(s => s.owner != null && s.game_item != null).ToArray();
        }

        static void Select(UI_ItemGrid grid, long uid)
        {
            Tap(Slots(grid).First(s => s.game_item.GetItemUid() == uid).col);
        }

        /// <summary>The selected item's description button of that kind.</summary>
        static void TapDesc(UI_ItemGrid grid, UI_ItemGrid_Desc_Button.ButtonType type)
        {
            Tap(grid.scroll_root.GetComponentsInChildren<UI_ItemGrid_Desc_Button>().First(b => b.gameObject.activeInHierarchy && b.btn_type == type).btn);
            Engine.Step(10);
        }

        /// <summary>Opens the bag from the menu and taps the item's description button of that kind.</summary>
        static void TapInTheBag(long uid, UI_ItemGrid_Desc_Button.ButtonType type)
        {
            Tap(UI_MenuShortCut.instance.btn_inven);
            Engine.Step(20);
            Select(UI_Inventory.instance, uid);
            TapDesc(UI_Inventory.instance, type);
        }

        static UI_ForgeItemBox OpenForge()
        {
            BgManager.instance.ForceSwipe(SectionPos.Blacksmith);
            Tap(BgManager.instance.col_enchant);
            Engine.Step(20);
            return UI_ForgeItemBox.instance;
        }

        GameServer.Account Account { get { return server.State.Accounts["4100000101:android"]; } }

        static long[] Uids(UI_ItemGrid grid) { return Slots(grid).Select(s => s.game_item.GetItemUid()).ToArray(); }

        [Fact]
        public void TheBlacksmithsForgeListsTheWornItemFirstThenSortsAndTheEnchantFiltersItsMaterials()
        {
            UI_ForgeItemBox forge = OpenForge();
            Assert.True(UI_Equip.instance.gameObject.activeSelf);
            // The worn sword, then by category: the armour (type 2) before the sword (type 1), the socket material, the enchant stone, the socket stone.
            Assert.Equal(new long[] { 101, 102, 111, 112, 105, 108 }, Uids(forge));
            // The item buttons come with the selected item's description.
            Assert.False(forge.btn_enchant_new.gameObject.activeInHierarchy);
            Select(forge, 111);
            Tap(forge.btn_enchant_new);
            Engine.Step(20);
            Assert.Equal(111, UI_Enchant.instance.equip_slot.game_item.GetItemUid());
            // The enchant's materials: items of the target's type, none worn, and the enchant stones.
            Assert.Equal(new long[] { 111, 105 }, Uids(forge));
            Assert.Empty(errors);
        }

        [Fact]
        public void TheMenusInventoryListsTheBagAndCountsItOverCapacity()
        {
            Tap(UI_MenuShortCut.instance.btn_inven);
            Engine.Step(20);
            UI_Inventory inventory = UI_Inventory.instance;
            Assert.Equal(Inventory.GetAllItems().Select(i => i.GetItemUid()).OrderBy(u => u), Slots(inventory).Select(s => s.game_item.GetItemUid()).OrderBy(u => u));
            Assert.Equal("13/13", inventory.slot_count.text);

            Tap(inventory.btn_close);
            Engine.Step(20);

            // A product bought beyond the bag's size (the sword of slot 3, which stacks on nothing): the count turns red.
            Assert.Equal("ok", Run(r => GameServerClient.GetInstance().LoadGoblinShop(r)).GetString("result"));
            Assert.Equal("ok", Run(r => GameServerClient.GetInstance().BuyGoblinShopItem(1, 3, r)).GetString("result"));
            Tap(UI_MenuShortCut.instance.btn_inven);
            Engine.Step(20);
            Assert.Equal("14/13", inventory.slot_count.text);
            Assert.Equal((Color32)Color.red, inventory.slot_count.color);
            Assert.Equal(14, Slots(inventory).Length);
            Assert.Empty(errors);
        }

        [Fact]
        public void TheForgeEquipsTheSelectedItemAndTheEquipScreenUnequipsIt()
        {
            UI_ForgeItemBox forge = OpenForge();
            Select(forge, 111);
            Tap(forge.btn_equip);
            Assert.True(Ui.Until(() => UI_Equip.instance.slots[0].game_item != null && UI_Equip.instance.slots[0].game_item.GetItemUid() == 111));
            Assert.Equal(111L, (long)Account.Pcs[0].Data["equip_slots"].AsArray()[0]["item_uid"]);

            Tap(UI_Equip.instance.slots[0].col);
            Tap(UI_Equip.instance.btn_unequip);
            Assert.True(Ui.Until(() => UI_Equip.instance.slots[0].game_item == null));
            Assert.Empty(Account.Pcs[0].Data["equip_slots"].AsArray());
            Assert.Empty(errors);
        }

        /// <summary>The forge's enchant on the worn item 111, with the sword 101 (the same type) as its material.</summary>
        UI_Enchant EnchantWithTheSword()
        {
            Run(r => GameServerClient.GetInstance().EquipItem(111L, r));
            UI_ForgeItemBox forge = OpenForge();
            Select(forge, 111);
            Tap(forge.btn_enchant_new);
            Engine.Step(20);
            Select(forge, 101);
            TapDesc(forge, UI_ItemGrid_Desc_Button.ButtonType.Select);
            Tap(UI_Enchant.instance.btn_enchant);
            return UI_Enchant.instance;
        }

        [Fact]
        public void TheForgesEnchantCostsTheMaterialsFeeAndTakesItOnTheServer()
        {
            UI_Enchant enchant = EnchantWithTheSword();
            // 30 x 1.5 = 45
            Assert.Equal("45", enchant.enchant_cost.text);
            Assert.True(Ui.Until(() => Inventory.FindItemByIntUid(101) == null));
            Assert.Equal(1000 - 45, Account.Gold);

            // Then an enchant stone: its fee 15 x 1.5 rounded, its 100 exp, one of the five spent.
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == UI_ForgeItemBox.instance.btn_close.input_layer));
            System.Text.Json.Nodes.JsonNode sword = Account.Pcs[0].Data["items"].AsArray().First(i => (long)i["item_uid"] == 111);
            long exp = (long)sword["exp"];
            Select(UI_ForgeItemBox.instance, 105);
            TapDesc(UI_ForgeItemBox.instance, UI_ItemGrid_Desc_Button.ButtonType.Select);
            Tap(enchant.btn_enchant);
            Assert.Equal("23", enchant.enchant_cost.text);
            Assert.True(Ui.Until(() => Inventory.GetItemCount(105L) == 4));
            Assert.Equal((1000 - 45 - 23, exp + 100), (Account.Gold, (long)sword["exp"]));

            // The leftover stones go back into their slot with the bag's count: a second enchant
            // needs no new Select.
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == UI_ForgeItemBox.instance.btn_close.input_layer
                                       && enchant.enchant_cost.text == "23"));
            Assert.Equal("4", enchant.mat_slots[0].stock_count.text);
            Tap(enchant.btn_enchant);
            Assert.True(Ui.Until(() => Inventory.GetItemCount(105L) == 3));
            Assert.Equal((1000 - 45 - 23 - 23, exp + 200), (Account.Gold, (long)sword["exp"]));
            Assert.Empty(errors);
        }

        [Fact]
        public void AnEnchantWithoutEnoughGoldIsRefused()
        {
            Account.Gold = 44;
            EnchantWithTheSword();
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.NotNull(Inventory.FindItemByIntUid(101));
            Assert.Equal(44, Account.Gold);
        }

        [Fact]
        public void TheForgesDecomposeShowsThePiecesItGaveNotTheirStack()
        {
            UI_ForgeItemBox forge = OpenForge();
            Select(forge, 111);
            Tap(forge.btn_decompose);
            Tap(UI_Popup_Decompose.instance.btn_confirm);
            Assert.True(Ui.Until(() => UI_Popup_Decompose.instance.btn_ok.gameObject.activeSelf));
            // The sword of enchant 2 gives 3 pieces onto the bag's 4.
            Assert.Equal((3, 7), (UI_Popup_Decompose.instance.result_slot[0].game_item.GetCount(), Inventory.GetItemCount(109L)));
            Assert.Empty(errors);
        }

        [Fact]
        public void TheBagDecomposesTheSwordAsTheForgeDoesAndRefusesAGradeOneItem()
        {
            // 111 worn: the sword 101 (grade 2, +0) is the bag's; the armour 102 is grade 1.
            Run(r => GameServerClient.GetInstance().EquipItem(111L, r));
            TapInTheBag(102, UI_ItemGrid_Desc_Button.ButtonType.Decompose);
            Assert.Equal("일반 등급 아이템은 분해할 수 없습니다.", UI_Popup_Warning_Notice.instance.txt_notice.text);
            Select(UI_Inventory.instance, 101);
            TapDesc(UI_Inventory.instance, UI_ItemGrid_Desc_Button.ButtonType.Decompose);
            Assert.True(Ui.Until(() => UI_Popup_Decompose.instance.gameObject.activeSelf));
            Assert.Equal("50", UI_Popup_Decompose.instance.txt_cost.text);
            Tap(UI_Popup_Decompose.instance.btn_confirm);
            Assert.True(Ui.Until(() => Inventory.FindItemByIntUid(101) == null));
            Assert.Equal((1000 - 50, 4 + 2), (Account.Gold, Inventory.GetItemCount(109L)));
            Assert.Empty(errors);
        }

        [Fact]
        public void TheReforgePopupMakesAnotherClassesArmourTheWarriorsForCashTimesItsGradeAtLevelTen()
        {
            // Areum (level 5): the Wizard's armour 102 is sent to the reforge, which opens at level 10.
            UI_ForgeItemBox forge = OpenForge();
            Select(forge, 102);
            Tap(forge.btn_equip);
            Assert.Equal("레벨 10에 열립니다.", UI_Popup_Warning_Notice.instance.txt_notice.text);

            // Eunji (a level-10 Warrior, 30 cash): the bag's reforge of the Wizard's grade-2 armour 502 (level 12).
            Sdk.Boot();
            Sdk.StartTown(server, 4100000105L);
            GameServer.Account eunji = server.State.Accounts["4100000105:android"];
            TapInTheBag(502, UI_ItemGrid_Desc_Button.ButtonType.Reforge);
            UI_Popup_Reforge reforge = UI_Popup_Reforge.instance;
            Assert.True(Ui.Until(() => reforge.gameObject.activeSelf));
            Assert.Equal("20", reforge.txt_cost.text);
            Tap(reforge.btn_confirm);
            // The Warrior's armour (4011, grade 1), not the grade-2 sword, for 10 x 2 cash.
            Assert.True(Ui.Until(() => reforge.btn_ok.gameObject.activeSelf));
            Assert.Equal(("사슬 갑옷", 4011, 10L), (reforge.result_slot.item_name.text, Inventory.FindItem(502L).item_ref_id, eunji.Cash));
            Tap(reforge.btn_ok);
            Assert.True(Ui.Until(() => !reforge.gameObject.activeSelf));

            // The forge's equip of the Wizard's armour 501 opens the reforge too; its cancel pays nothing.
            forge = UI_ForgeItemBox.instance;
            Assert.True(Ui.Until(() => Uids(forge).Contains(501L)));
            Select(forge, 501);
            Tap(forge.btn_equip);
            Assert.True(Ui.Until(() => reforge.gameObject.activeSelf));
            Assert.Equal("10", reforge.txt_cost.text);
            Tap(reforge.btn_cancel);
            Assert.True(Ui.Until(() => !reforge.gameObject.activeSelf));
            Assert.Equal((4002, 10L), (Inventory.FindItem(501L).item_ref_id, eunji.Cash));
            Assert.Empty(errors);
        }

        [Fact]
        public void ASummonStonesButtonInTheBagOpensTheGuardianBoxOnItsGuardians()
        {
            TapInTheBag(106, UI_ItemGrid_Desc_Button.ButtonType.Summon);
            UI_GuardianBoxV2 box = UI_GuardianBoxV2.instance;
            Assert.True(Ui.Until(() => box.gameObject.activeSelf));
            // The stone's type (30) is no tab: the box lists the guardians, its first tab checked.
            Assert.Equal((GUARDIAN_INVENTORY_TYPE.Guardian, 2), (box.guardian.list_type, box.tabs[0].board.render_queue_offset));
        }

        [Fact]
        public void AnEssencesCombineInTheBagOpensTheGuardianBoxOnTheEvolutionBoard()
        {
            Tap(UI_MenuShortCut.instance.btn_inven);
            Engine.Step(20);
            // The stone buttons come with a stone's description, not over the bag.
            Assert.False(UI_Inventory.instance.btn_stone_sell.gameObject.activeInHierarchy);
            // The rune's description reads its param with its effect value; a second tap closes it.
            Select(UI_Inventory.instance, 107);
            Assert.Equal("공격력 +5", UI_Inventory.instance.scroll_root.GetComponentInChildren<UI_ItemGrid_Desc_Rune>().item_desc.text);
            Select(UI_Inventory.instance, 107);
            Select(UI_Inventory.instance, 113);
            TapDesc(UI_Inventory.instance, UI_ItemGrid_Desc_Button.ButtonType.CombinePiece);
            UI_GuardianBoxV2 box = UI_GuardianBoxV2.instance;
            Assert.True(Ui.Until(() => box.gameObject.activeSelf));
            // The essence's type (61) opens the box on the evolution board.
            Assert.True(box.isabel.gameObject.activeSelf);
            Assert.Empty(errors);
        }

        [Fact]
        public void TheBagCombinesTenEquipmentPiecesIntoASwordAndRefusesFewerOrAFullBag()
        {
            // Areum's bag is full (13/13): the pieces' combine asks to expand it.
            TapInTheBag(109, UI_ItemGrid_Desc_Button.ButtonType.CombinePiece);
            Assert.True(UI_Popup_Buy.instance.gameObject.activeSelf);
            Assert.False(UI_GuardianForge.instance.gameObject.activeSelf);

            // Chan's 12 pieces make the sword 4001; the bag redraws after the combine's pause.
            Sdk.Boot();
            Sdk.StartTown(server, 4100000103L);
            TapInTheBag(301, UI_ItemGrid_Desc_Button.ButtonType.CombinePiece);
            UI_Inventory inventory = UI_Inventory.instance;
            Assert.True(Ui.Until(() => inventory.slot_count.text == "2/12"));
            Assert.Equal(("2", 4001), (Slots(inventory).First(s => s.game_item.GetItemUid() == 301).stock_count.text, Slots(inventory).Single(s => s.game_item.GetItemUid() != 301).game_item.item_ref_id));
            Assert.False(UI_GuardianForge.instance.gameObject.activeSelf);
            // Two pieces are too few: the server's refusal, and the bag stays as it is.
            Select(inventory, 301);
            TapDesc(inventory, UI_ItemGrid_Desc_Button.ButtonType.CombinePiece);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeInHierarchy));
            Assert.EndsWith("(not enough pieces)", UI_Popup.instance.txt_message.text);
            Assert.Equal(2, Inventory.GetItemCount(301L));
            Assert.Empty(errors);
        }

        [Fact]
        public void TheChestsResultClosesAndGivesTheBagBack()
        {
            TapInTheBag(103, UI_ItemGrid_Desc_Button.ButtonType.Open);
            UI_OpenChest chest = UI_OpenChest.instance;
            Assert.True(Ui.Until(() => chest.gameObject.activeSelf));
            Tap(chest.btn_close);
            Assert.True(Ui.Until(() => !chest.gameObject.activeSelf));
            Tap(UI_Inventory.instance.btn_close);
            Assert.True(Ui.Until(() => !UI_Inventory.IsVisible()));
        }

        /// <summary>The forge's option change of the sword 111's stone to its second effect, the change stone 112 picked.</summary>
        UI_Enchant ChangeTheSwordsStoneOption()
        {
            UI_ForgeItemBox forge = OpenForge();
            Select(forge, 111);
            Tap(forge.desc_equip_new.socket_slots[0].col);
            Tap(forge.btn_in_equip_change_op);
            Engine.Step(20);
            Select(forge, 112);
            TapDesc(forge, UI_ItemGrid_Desc_Button.ButtonType.Select);
            Tap(UI_Enchant.instance.col_options_sel[1]);
            Tap(UI_Enchant.instance.btn_change_op);
            return UI_Enchant.instance;
        }

        [Fact]
        public void TheForgeChangesASocketedStonesOptionForItsGoldAndAChangeStone()
        {
            UI_Enchant enchant = ChangeTheSwordsStoneOption();
            Assert.Equal("200", enchant.open_slot_cost.text);
            Assert.True(Ui.Until(() => Inventory.FindItem(111L).socketOption1 == 2));
            Assert.Equal((1000 - 200, 2), (Account.Gold, Inventory.GetItemCount(112L)));
            // Its end gives the input back, and the page's back leaves it for the forge.
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == enchant.btn_back2.input_layer));
            Tap(enchant.btn_back2);
            Assert.True(Ui.Until(() => !enchant.gameObject.activeSelf));
        }

        [Fact]
        public void AStonesOptionChangeWithoutEnoughGoldIsRefused()
        {
            Account.Gold = 199;
            ChangeTheSwordsStoneOption();
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Equal((1, 3, 199), (Inventory.FindItem(111L).socketOption1, Inventory.GetItemCount(112L), Account.Gold));
        }

        [Fact]
        public void TheSocketsPopupsEnchantLevelsTheSocketedStoneUpWithASocketStoneForItsGoldAndTheForgesCloseClosesIt()
        {
            UI_ForgeItemBox forge = OpenForge();
            Select(forge, 111);
            Tap(forge.desc_equip_new.socket_slots[0].col);
            Tap(forge.btn_socket_manage);
            Engine.Step(10);
            Tap(UI_Popup_SocketManage.instance.btn_sockets[0]);
            Tap(UI_Popup_SocketManage.instance.btn_enchant.btn);
            UI_Enchant enchant = UI_Enchant.instance;
            Assert.True(Ui.Until(() => enchant.gameObject.activeSelf && enchant.equip_slot.game_item != null));
            Assert.Equal((120L, "소켓석 강화"), (enchant.equip_slot.game_item.GetItemUid(), enchant.txt_title.text));
            // The bag's socket stone 108 is its material: its enchant money times 1.5.
            Engine.Step(20);
            Select(forge, 108);
            TapDesc(forge, UI_ItemGrid_Desc_Button.ButtonType.Select);
            Assert.Equal("60", enchant.enchant_cost.text);
            Tap(enchant.btn_enchant);
            Assert.True(Ui.Until(() => Inventory.FindItem(111L).sockets[0].level == 2));
            Assert.Equal((1000 - 60, 0), (Account.Gold, Inventory.GetItemCount(108L)));
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == forge.btn_close.input_layer));
            Tap(forge.btn_close);
            Assert.True(Ui.Until(() => !enchant.gameObject.activeSelf && !forge.gameObject.activeSelf));
            // Opened again, the sword's stone offers its buttons.
            OpenForge();
            Select(forge, 111);
            Tap(forge.desc_equip_new.socket_slots[0].col);
            Assert.True(forge.btn_in_equip_enchant_socket.gameObject.activeInHierarchy);
            // Another item's description shows none of the stone's labels.
            Select(forge, 101);
            Assert.False(forge.desc_equip_new.detail_name.gameObject.activeInHierarchy);
            Assert.Empty(errors);
        }

        [Fact]
        public void TheSwordsDescriptionListsTheEffectsOfEachOfItsStones()
        {
            // The bag's stone 108 in the sword 111's second socket, beside its stone 120 (enchant 1); the third stays empty.
            Inventory.FindItem(111L).sockets[1] = Inventory.FindItem(108L);
            UI_ForgeItemBox forge = OpenForge();
            Select(forge, 111);
            TelteLor.UI.TextLabel.TextBlock[] blocks = (TelteLor.UI.TextLabel.TextBlock[])typeof(TelteLor.UI.TextLabel).GetField("text_blocks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(forge.desc_equip_new.txt_socket_ops);
            Assert.Equal("공격력 +12\n치명타 +2\n공격력 +10\n치명타 +1\n", string.Concat(blocks.Select(b => b.text)));
        }

        [Fact]
        public void TheSocketsPopupsEnchantFromTheBagClosesTheBagForTheStonesEnchant()
        {
            Tap(UI_MenuShortCut.instance.btn_inven);
            Engine.Step(20);
            Select(UI_Inventory.instance, 111);
            Tap(UI_Inventory.instance.desc_equip_new.socket_slots[0].col);
            Tap(UI_Inventory.instance.btn_socket_manage);
            Engine.Step(10);
            Tap(UI_Popup_SocketManage.instance.btn_sockets[0]);
            Tap(UI_Popup_SocketManage.instance.btn_enchant.btn);
            Assert.True(Ui.Until(() => UI_Enchant.instance.gameObject.activeSelf && UI_Enchant.instance.equip_slot.game_item != null));
            Assert.Equal(120L, UI_Enchant.instance.equip_slot.game_item.GetItemUid());
            Assert.False(UI_Inventory.IsVisible());
        }

        [Fact]
        public void TheMenusShopSellsAProductForItsGoldAndRefusesOneBeyondIt()
        {
            Tap(UI_MenuShortCut.instance.btn_goblin_shop);
            UI_Shop shop = UI_Shop.instance;
            Assert.True(Ui.Until(() => Slots(shop).Length > 0));
            Engine.Step(20);
            UI_ItemSlot[] products = Slots(shop);
            Assert.Equal(3002, products[0].game_item.item_ref_id);
            Tap(products[0].col);
            TapDesc(shop, UI_ItemGrid_Desc_Button.ButtonType.Buy);
            // A Cancel followed at once by Buy, inside the popup's fade-out, opens it again on its own layer.
            Tap(UI_Popup_BuyItem.instance.btn_cancel);
            TapDesc(shop, UI_ItemGrid_Desc_Button.ButtonType.Buy);
            // A second OK while the first one's request runs buys nothing more.
            Tap(UI_Popup_BuyItem.instance.btn_ok);
            Tap(UI_Popup_BuyItem.instance.btn_ok);
            Assert.True(Ui.Until(() => Inventory.FindItemByIntUid(104).GetCount() == 3 + 3 && !UI_Popup_BuyItem.instance.gameObject.activeSelf));
            Assert.Equal(1000 - 120, Account.Gold);

            // The next product costs 30 cash.
            Account.Cash = 10;
            Tap(Slots(shop)[1].col);
            TapDesc(shop, UI_ItemGrid_Desc_Button.ButtonType.Buy);
            Tap(UI_Popup_BuyItem.instance.btn_ok);
            Assert.True(Ui.Until(() => UI_Popup.instance.gameObject.activeSelf));
            Assert.Contains("not enough cash", UI_Popup.instance.txt_message.text);
            Assert.Equal(3 + 3, Inventory.FindItemByIntUid(104).GetCount());
            // After the refusal the shop still closes.
            Tap(UI_Popup.instance.btn_ok);
            Tap(shop.btn_close);
            Assert.True(Ui.Until(() => !shop.gameObject.activeSelf));
            Assert.Empty(errors);
        }
    }
}
