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
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            Platform.S.DeviceMemberNo = 4100000101L;
            new GameObject("AppControl").AddComponent<AppControl>();
            Assert.True(Ui.Until(() => MainControl.instance != null && AppControl.instance.IsServerLoginSuccess()));
            Engine.Step(2);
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

        static atb Inventory { get { return MainControl.instance.GetCharModel().char_data.tgo(); } }

        static UI_ItemSlot[] Slots(UI_ItemGrid grid)
        {
            return grid.scroll_root.GetComponentsInChildren<UI_ItemSlot>().Where(s => s.owner != null && s.game_item != null).ToArray();
        }

        [Fact]
        public void TheBlacksmithOpensTheForgeWhoseEnchantTakesTheSelectedItem()
        {
            BgManager.instance.ForceSwipe(SectionPos.Blacksmith);
            Tap(BgManager.instance.col_enchant);
            Engine.Step(20);
            UI_ForgeItemBox forge = UI_ForgeItemBox.instance;
            Assert.True(forge.gameObject.activeSelf);
            Assert.True(UI_Equip.instance.gameObject.activeSelf);
            UI_ItemSlot slot = Slots(forge).First(s => s.game_item.juj() == 111);
            Tap(slot.col);
            Assert.Same(slot, forge.GetSelectedItemSlot());
            Tap(forge.btn_enchant_new);
            Engine.Step(20);
            Assert.True(UI_Enchant.instance.gameObject.activeSelf);
            Assert.Equal(111, UI_Enchant.instance.equip_slot.game_item.juj());
            Assert.Empty(errors);
        }

        [Fact]
        public void TheMenuOpensTheInventoryWithTheServersItems()
        {
            Tap(UI_MenuShortCut.instance.btn_inven);
            Engine.Step(20);
            Assert.True(UI_Inventory.instance.gameObject.activeSelf);
            Assert.NotEmpty(Slots(UI_Inventory.instance));
            Assert.Empty(errors);
        }

        [Fact]
        public void TheMenuOpensTheShopWithItsProducts()
        {
            Tap(UI_MenuShortCut.instance.btn_goblin_shop);
            Assert.True(Ui.Until(() => Slots(UI_Shop.instance).Length > 0));
            Engine.Step(20);
            Assert.NotEmpty(Slots(UI_Shop.instance));
            Assert.Empty(errors);
        }

        [Fact]
        public void TheMenuOpensTheDecomposeOverTheForge()
        {
            Tap(UI_MenuShortCut.instance.btn_decompose);
            Engine.Step(20);
            Assert.True(UI_Decompose.instance.gameObject.activeSelf);
            Assert.True(UI_ForgeItemBox.instance.gameObject.activeSelf);
            Assert.Empty(errors);
        }
    }
}
