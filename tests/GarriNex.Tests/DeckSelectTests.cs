using System;
using System.Linq;
using GarriNex.MainUI;
using GarriNex.SandBox;
using RenreliaPlugin;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The team pick's deck board: what each guardian's slot can take, under the map's cost budget.</summary>
    public class DeckSelectTests : IDisposable
    {
        readonly GameServer.Server server;

        public DeckSelectTests()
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

        [Fact]
        public void TheBoardMarksEachGuardianForThePickedSlotAndRefusesOneOverTheCostBudget()
        {
            // Map 1001102's deck budget is 4; the deck holds guardian 1 (kind 8001, cost 2); 2 is
            // of the same kind, 3 costs 3.
            UI_Stage_Deck_Select pick = UI_Stage_Deck_Select.instance;
            pick.Show(RefMap.GetInstance().GetMap(1001102), A.OfflineGameMode.Normal);
            Engine.Step(2);
            UI_SelectDeck_Item[] items = pick.guardian_board.items.Cast<UI_SelectDeck_Item>().ToArray();
            Func<long, UI_SelectDeck_Item> g = uid => items.First(i => i.GetGuardian().guardian_uid == uid);
            Func<UI_SelectDeck_Item.RegState[]> states = () => new[] { g(1).reg_state, g(2).reg_state, g(3).reg_state };
            // Guardian 1's own slot: it can be taken out, the other two put in its place.
            Assert.Equal(new[] { UI_SelectDeck_Item.RegState.reselect, UI_SelectDeck_Item.RegState.non, UI_SelectDeck_Item.RegState.non }, states());
            // The empty slot: 2 is a second 8001, 3 is over the 2 the budget leaves.
            Ui.Tap(pick.deck_slots[1].col.transform.position);
            Assert.Equal(pick.deck_slots[1], pick.GetSelectedSlot());
            Assert.Equal(new[] { UI_SelectDeck_Item.RegState.registered, UI_SelectDeck_Item.RegState.overlapped, UI_SelectDeck_Item.RegState.overlapped }, states());
            Ui.Tap(g(3).col.transform.position);
            Assert.Null(pick.deck_slots[1].GetGuardian());
            // In guardian 1's slot, 3 fits the budget and takes its place.
            Ui.Tap(pick.deck_slots[0].col.transform.position);
            Ui.Tap(g(3).col.transform.position);
            Assert.Equal(3, pick.deck_slots[0].GetGuardian().guardian_uid);
            Assert.Equal(new[] { UI_SelectDeck_Item.RegState.non, UI_SelectDeck_Item.RegState.non, UI_SelectDeck_Item.RegState.reselect }, states());
            Assert.Equal(pick.deck_slots[0].GetGuardian().GetName(), pick.txt_guardians[0].text);
        }

        [Fact]
        public void AGuardianHeldLongTellsItsTypeAndClassAndIsNotPicked()
        {
            // Guardian 2 could take guardian 1's slot; held for 1.5 s it is only told, until let go.
            UI_Stage_Deck_Select pick = UI_Stage_Deck_Select.instance;
            pick.Show(RefMap.GetInstance().GetMap(1001102), A.OfflineGameMode.Normal);
            Assert.True(Ui.Until(() => pick.friend_board.items != null && pick.friend_board.items.Length > 0));
            Engine.Step(60);
            UI_SelectDeck_Item two = pick.guardian_board.items.Cast<UI_SelectDeck_Item>().First(i => i.GetGuardian().guardian_uid == 2);
            foreach (UI_SelectDeck_Item held in new[] { two, (UI_SelectDeck_Item)pick.friend_board.items[0] })
            {
                Touch touch = new Touch { position = Camera.main.WorldToScreenPoint(held.col.transform.position), phase = TouchPhase.Began };
                Input.InjectTouches(touch);
                touch.phase = TouchPhase.Stationary;
                for (int i = 0; i < 90; i++) Input.InjectTouches(touch);
                Engine.Step(91);
                Assert.True(pick.guardian_help.gameObject.activeSelf);
                touch.phase = TouchPhase.Ended;
                Input.InjectTouches(touch);
                Engine.Step(2);
                Assert.Equal((false, 1L), (pick.guardian_help.gameObject.activeSelf, pick.deck_slots[0].GetGuardian().guardian_uid));
            }
        }

        [Fact]
        public void TheTeamPickShowsTheMapsBattleGroupsWithTheBossFirstAndItsRageSkillTold()
        {
            // Map 1001101: group 10011 (2001, 2002) at level 1, 10012 (2002) at 2; its boss 500001 is no monster of the table.
            UI_Stage_Deck_Select pick = UI_Stage_Deck_Select.instance;
            pick.Show(RefMap.GetInstance().GetMap(1001101), A.OfflineGameMode.Normal);
            Engine.Step(2);
            Func<string> strip = () => string.Join(" ", pick.monster_deck.items.Cast<UI_Stage_FieldMonsterDeck_Item>().Select(i => i.MonsterRef.ref_id + ":" + i.MonsterLevel));
            Assert.Equal("2001:1 2002:1 2002:2", strip());
            // A touch held on a monster shows its skills' tooltip until it is let go.
            Input.InjectTouches(new Touch { position = Camera.main.WorldToScreenPoint(pick.monster_deck.items[0].col.transform.position), phase = TouchPhase.Began });
            Engine.Step(2);
            Assert.True(pick.monster_deck.desc_mob_skills.gameObject.activeSelf);
            Assert.Equal(RefGameText.GetName(900001), pick.monster_deck.desc_mob_skills.txt_skill.text);
            Input.InjectTouches(new Touch { position = Camera.main.WorldToScreenPoint(pick.monster_deck.items[0].col.transform.position), phase = TouchPhase.Ended });
            Engine.Step(2);
            Assert.False(pick.monster_deck.desc_mob_skills.gameObject.activeSelf);
            Assert.Equal(" ", Ui.Letters(pick.txt_boss_skill_info)); // no boss skill told (an empty label draws a space)
            // Map 2301011's boss 2101 is in its group 10031 at level 8: a boss item with its skill and rage skill.
            pick.Show(RefMap.GetInstance().GetMap(2301011), A.OfflineGameMode.Normal);
            Engine.Step(2);
            Assert.Equal("2101:8", strip());
            UI_Stage_FieldMonsterDeck_Item_Boss boss = (UI_Stage_FieldMonsterDeck_Item_Boss)pick.monster_deck.items[0];
            Assert.Equal(new[] { true, true, false }, boss.boss_skill_item.Select(s => s.gameObject.activeSelf));
            // (the glyph atlas has 4096 cells: a letter reads back as its code's cell)
            Assert.Equal(new string(RefGameText.GetDesc(900102).Select(c => (char)(c % 4096)).ToArray()), Ui.Letters(pick.txt_boss_skill_info));
            pick.Hide();
        }

        [Fact]
        public void AFriendsGuardianPickedIntoTheDeckGoesWithItsFriendIntoTheStage()
        {
            // The user's friends: Bora, whose leader is her guardian 800002, and Dami, who has no guardian.
            UI_Stage_Deck_Select pick = UI_Stage_Deck_Select.instance;
            pick.Show(RefMap.GetInstance().GetMap(1001101), A.OfflineGameMode.Normal);
            Assert.True(Ui.Until(() => pick.friend_board.items != null && pick.friend_board.items.Length > 0));
            UI_SelectDeck_Item bora = (UI_SelectDeck_Item)Assert.Single(pick.friend_board.items);
            Assert.Equal(800002, bora.GetGuardian().ref_id);
            Ui.Tap(pick.deck_slots[1].col.transform.position);
            Ui.Tap(bora.col.transform.position);
            Assert.Same(bora.GetGuardian(), pick.deck_slots[1].GetGuardian());
            Assert.Equal(UI_SelectDeck_Item.RegState.registered, bora.reg_state);
            // Her guardian's uid is not the user's guardian 1's, which stays in its own slot.
            Assert.Equal(UI_SelectDeck_Item.RegState.registered, pick.guardian_board.items.Cast<UI_SelectDeck_Item>().First(i => i.GetGuardian().guardian_uid == 1).reg_state);
            Ui.Tap(pick.btn_start.transform.position);
            Assert.True(Ui.Until(() => A.GameServerClient.GetInstance().GetSession().GetBattleContext().user_character != null));
            Assert.Equal("Bora", A.GameServerClient.GetInstance().GetSession().GetBattleContext().user_character.GetNickname());
            Assert.Same(bora.GetGuardian(), A.BattleGuardians.rxb.GetFriendGuardianAsGuardian());
        }
    }
}
