/*
 * Tests the boot into the main scene on a fresh game server whose address the constructor sets as
 * the platform's GAMESVR address. Each test then enters the town, or the character creation for an
 * account with no character. It checks the town's swipe and building steps, the money bar's update
 * lock, the confirm and error popups, and the name rules. Tap here steps no frames, so tests step
 * Engine or wait with Ui.Until where a result needs frames.
 */
using System;
using GarriNex.MainUI;
using GarriNex.Popup;
using RenreliaPlugin;
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The boot into the main scene, the town, the HUD and the common popups, on the server stand-in.</summary>
    public class MainSceneTests : IDisposable
    {
        readonly GameServer.Server server;

        public MainSceneTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            // Must be set before StartTown, so the client talks to this test's server.
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
        }

        public void Dispose() { server.Dispose(); }

        static void Tap(Component c) { Ui.Tap(c.transform.position); }

        /// <summary>
        /// The label's shown value is the TextLabel beside it, already formatted, e.g. "1,000".
        /// </summary>
        static string Text(NumberTextLabel n) { return n.GetComponent<TextLabel>().text; }

        [Fact]
        public void BootOpensTheTownWithTheMoneyBarFollowingTheSession()
        {
            Sdk.StartTown(server);
            // A plain boot lands in the Swipe step on the Square section, with the HUD menu shown
            // and the bar at the seeded 1000 gold, 100 cash and 20 friendship points.
            Assert.Equal(BgManager.Step.Swipe, BgManager.instance.GetStep());
            Assert.Equal(SectionPos.Square, BgManager.instance.GetSwipeSectionPos());
            Assert.True(UI_MenuShortCut.instance.gameObject.activeSelf);
            Assert.Equal(("1,000", "100", "20"), (Text(UI_MoneyInfo.instance.coin), Text(UI_MoneyInfo.instance.cash), Text(UI_MoneyInfo.instance.friendship_point)));
            Assert.Equal(1, MainControl.instance.GetCharModel().char_data.pc_uid);
            Assert.Contains(AdXTracking.Events, e => e.Event == "Login");

            // While locked, the bar keeps "1,000" through 30 frames after gold becomes 1300; after
            // unlocking, the next frames show "1,300".
            A.GameServerClient.GetInstance().GetSession().SetGold(1300);
            UI_MoneyInfo.instance.SetUpdateLock(true);
            Engine.Step(30);
            Assert.Equal("1,000", Text(UI_MoneyInfo.instance.coin));
            UI_MoneyInfo.instance.SetUpdateLock(false);
            Engine.Step(30);
            Assert.Equal("1,300", Text(UI_MoneyInfo.instance.coin));
        }

        [Fact]
        public void ADragSwipesASectionAndATapOnABuildingEntersItsStep()
        {
            Sdk.StartTown(server);
            BgManager town = BgManager.instance;
            // Dragging from x 3 to x -3 moves one section on, to Blacksmith, and the camera ends
            // at one section_width (to 3 decimals).
            Ui.Drag(new Vector3(3, 0), new Vector3(-3, 0), 2);
            Engine.Step(30);
            Assert.Equal(SectionPos.Blacksmith, town.GetSwipeSectionPos());
            Assert.Equal(town.section_width, Camera.main.transform.position.x, 3);
            // A short drag is a tap: on the forge's building it enters the enchant step, without the HUD's menu.
            Tap(town.col_enchant);
            Assert.Equal(BgManager.Step.Enchant, town.GetStep());
            Assert.False(UI_MenuShortCut.instance.gameObject.activeSelf);
            town.EndEnchant();

            // Moving to Pub puts the camera at 4 section widths; a drag the other way from there
            // lands on Sky and brings the HUD menu back.
            town.MoveToTarget(SectionPos.Pub);
            Engine.Step(30);
            Assert.Equal(4 * town.section_width, Camera.main.transform.position.x, 3);
            Ui.Drag(new Vector3(-3, 0), new Vector3(3, 0), 2);
            Assert.Equal(SectionPos.Sky, town.GetSwipeSectionPos());
            Assert.True(UI_MenuShortCut.instance.gameObject.activeSelf);
        }

        /// <summary>
        /// The popup answers through the method name "OnAnswer"; answer stays null until called, so
        /// true and false tell yes from no.
        /// </summary>
        class Asker : MonoBehaviour
        {
            public bool? answer;
            void OnAnswer(bool yes) { answer = yes; }
        }

        [Fact]
        public void ConfirmPopupTellsTheAskerYesOrNoAndCloses()
        {
            Sdk.StartTown(server);
            Asker asker = new GameObject("asker").AddComponent<Asker>();
            UI_Popup.Spawn_CommonCallbackConfirm(asker.gameObject, "OnAnswer", "title", "sure?");
            Assert.Equal("sure?", UI_Popup.instance.txt_message.text);
            // A confirm shows yes and no in place of OK.
            Assert.False(UI_Popup.instance.btn_ok.gameObject.activeSelf);
            // The popup takes the input layer: the town under it takes no tap.
            Tap(BgManager.instance.col_quest);
            Assert.Equal(BgManager.Step.Swipe, BgManager.instance.GetStep());
            Tap(UI_Popup.instance.btn_yes);
            Engine.Step(20);
            Assert.True(asker.answer);
            Assert.False(UI_Popup.instance.gameObject.activeSelf);

            UI_Popup.Spawn_CommonCallbackConfirm(asker.gameObject, "OnAnswer", "title", "sure?");
            Tap(UI_Popup.instance.btn_no);
            // Checked with no frame stepped: the no answer arrives on the tap itself.
            Assert.False(asker.answer);

            // The error popup puts its text into the localized POPUP_SEND_REQ_ERROR message and
            // shows OK.
            UI_Popup.Spawn_CommonSendReqError("no such item");
            Assert.Equal(MultiLangTable.GetString("POPUP_SEND_REQ_ERROR", "no such item"), UI_Popup.instance.txt_message.text);
            Assert.True(UI_Popup.instance.btn_ok.gameObject.activeSelf);
        }

        [Fact]
        public void AnAccountWithNoCharacterCreatesOneByNameThenEntersTheTown()
        {
            // Account 4100000106 has no character, so the boot stops at character creation and no
            // town exists yet.
            Sdk.StartTown(server, 4100000106L);
            Assert.True(BgManager.instance == null);
            // The second class button; the server stores this character as class_type 2.
            Tap(UI_CreateChar.instance.btn_chars[1]);
            UI_Popup_CreateChar popup = UI_Popup_CreateChar.instance;
            Assert.True(popup.gameObject.activeSelf);
            GameServer.Account account = server.State.Accounts["4100000106:android"];

            // Empty: nothing is sent but the log.
            Tap(popup.btn_ok);
            // An empty name sends no creation request, only a client log with step
            // "CreateChar:2:empty_name".
            Assert.True(Ui.Until(() => account.ClientLogs.Exists(l => (string)l["log"]["step"] == "CreateChar:2:empty_name")));
            // Too long: the keyboard's text is cut to 17 letters, one past the rule, and refused.
            Tap(popup.col_input);
            Input.InjectText("GarriNexGarriNexGarri");
            Engine.Step(2);
            // 21 letters typed, 17 kept.
            Assert.Equal("GarriNexGarriNexG", popup.pc_name.text);
            Input.InjectKeyDown(KeyCode.Return);
            Engine.Step(2);
            Tap(popup.btn_ok);
            // The 17-letter name is refused with the localized name rules, and the account still
            // has no character.
            Assert.Equal(MultiLangTable.GetString("POPUP_CHAR_NAME_DESCRIPTION"), UI_Popup.instance.txt_message.text);
            Assert.Empty(account.Pcs);
            Tap(UI_Popup.instance.btn_ok);

            Tap(popup.col_input);
            Input.InjectText("Garri");
            Input.InjectKeyDown(KeyCode.Return);
            Engine.Step(2);
            Tap(popup.btn_ok);
            // A valid name creates the character and enters the town.
            Assert.True(Ui.Until(() => BgManager.instance != null));
            Assert.Equal(("Garri", 2), (account.Nickname, account.Pcs[0]["class_type"]));
            Assert.Equal("Garri", A.GameServerClient.GetInstance().GetSession().nickname);
            // The welcome package (300 gold, 20 cash) and the first days of attendance (100 gold, 3 cash) are in the bar.
            Assert.True(Ui.Until(() => Text(UI_MoneyInfo.instance.coin) == "900"));
            Assert.Equal("33", Text(UI_MoneyInfo.instance.cash));
            Assert.False(UI_CreateChar.instance.gameObject.activeSelf);
            // The town was entered as after a login.
            Assert.Equal(SceneChangeHint.MoveToMain_Login, SceneChanger.base_instance.hint);
        }
    }
}
