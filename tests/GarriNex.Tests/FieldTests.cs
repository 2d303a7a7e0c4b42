/*
 * Checks battle-field status markers and the damage and status rules. Marker tests build a FieldPC
 * with a pool, a camera and a FieldStatusEffectManager_PC. Change then replaces the character's
 * status list, bumps its revision and steps frames, and Shown counts the active marker objects of
 * one name. The calculation tests load the sandbox reference data and build characters and
 * monsters from JSON. They run hits through BattleCalculator and check the resulting HP and status
 * effects.
 */
using System.Linq;
using A;
using GarriNex.Field;
using TelteLor.Scene;
using TelteLor.MiniJSON;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The battle field: status markers.</summary>
    public class FieldTests
    {
        /// <summary>
        /// xUnit makes a new instance for each Fact, so the engine is reset before every test.
        /// </summary>
        public FieldTests() { Engine.Reset(); }

        static FieldStatusEffect[] Shown(string name)
        {
            // Markers are matched by object name under effect/status/. Only objects active in the
            // hierarchy count, so inactive ones left in the scene are ignored.
            return Object.FindObjectsOfType<FieldStatusEffect>().Where(f => f.name == "effect/status/" + name && f.gameObject.activeInHierarchy).ToArray();
        }

        static void Change(BattleObject who, params StatusEffect[] effects)
        {
            // The whole list is replaced and the revision is raised with it, marking the status as
            // changed. Ten frames then let the marker manager react.
            who.GetBattleStatus().effects = effects.ToList();
            who.GetBattleStatus().revision++;
            Engine.Step(10);
        }

        [Fact]
        public void AStatusMarkerStartsStaysOnRefreshAndEndsWithItsFinishingEffect()
        {
            AssetManager.PrepareSingleton("key");
            Ui.Add<Pool>("pool");
            Ui.Camera();
            FieldPC pc = Ui.Add<FieldPC>("pc");
            pc.char_data = new PlayerCharacter();
            // The markers need a head anchor, and the character's own transform serves here.
            pc.status_head_dummy = pc.transform;
            pc.gameObject.AddComponent<FieldStatusEffectManager_PC>();
            // Two frames let the pool and manager start before any status arrives.
            Engine.Step(2);

            Change(pc.char_data, new StatusEffect(123, 9001, 2));
            FieldStatusEffect bomb = Assert.Single(Shown("status_timebomb01_keep"));
            // The same first two arguments with a lower last one keeps the same bomb marker object
            // (Assert.Same), while a second effect adds a sleep marker.
            Change(pc.char_data, new StatusEffect(123, 9001, 1), new StatusEffect(113, 9002, 1));
            Assert.Same(bomb, Assert.Single(Shown("status_timebomb01_keep")));
            Assert.Single(Shown("debuff_sleep"));

            // An empty list removes both keep markers, and the timebomb leaves its _hit marker
            // behind.
            Change(pc.char_data);
            Assert.Empty(Shown("status_timebomb01_keep"));
            Assert.Empty(Shown("debuff_sleep"));
            Assert.Single(Shown("status_timebomb01_hit"));
        }

        [Fact]
        public void ACustomMarkerIsKeptAndDespawnedWhenItsEffectEnds()
        {
            AssetManager.PrepareSingleton("key");
            Ui.Add<Pool>("pool");
            Ui.Camera();
            FieldPC pc = Ui.Add<FieldPC>("pc");
            pc.char_data = new PlayerCharacter();
            FieldStatusEffectManager_PC mgr = pc.gameObject.AddComponent<FieldStatusEffectManager_PC>();
            Engine.Step(2);
            // The custom effect is registered before the status arrives. StatusEffect(200, 7001,
            // 2) below uses the same two numbers in the other order.
            mgr.AddCustomEffect(7001, 200, "status_sturn", "");

            Change(pc.char_data, new StatusEffect(200, 7001, 2));
            Assert.Single(Shown("status_sturn"));
            Change(pc.char_data);
            Assert.Empty(Shown("status_sturn"));
        }

        /// <summary>
        /// The cast throws InvalidCastException if the text's top level is not a JSON object.
        /// </summary>
        static JsonDic Data(string text) { return (JsonDic)TelteLor.MiniJSON.Json.Deserialize(text); }

        [Fact]
        public void AHitTakesHpByAttackSkillPowerDefenceAndElement()
        {
            GarriNex.SandBox.RefData.GetInstance().LoadAll();
            PlayerCharacter pc = new PlayerCharacter(Data("{\"pc_uid\":1,\"class_type\":1,\"level\":5,\"attack\":40,\"defense\":20,\"max_hp\":180,\"critical\":0}"));
            BattleMonster goblin = new BattleMonster(Data("{\"monster_ref_id\":2001,\"level\":1,\"hp\":60}"));
            BattleMonster archer = new BattleMonster(Data("{\"monster_ref_id\":2002,\"level\":1}"));
            // The serial is set before GetKey is used in the result lookups below.
            goblin.SetSerial(301);

            AttackHit hit = BattleCalculator.CalcDamage(pc, null, goblin, pc.GetSkills().Get(100001), 0, 1, true).GetTargetResult(goblin.GetKey()).hit;
            Assert.Equal(39, hit.GetDamage());
            goblin.__n58f7b0780592032e4d8602a3(hit.GetDamage(), hit.GetCritDamage(), hit, false);
            // The goblin was built with 60 HP, so 60 - 39 leaves the 21 asserted here.
            Assert.Equal(21, goblin.GetCurHp());
            // a Star monster restrains a Moon one: 8 attack - 3 / 2 defence, x1.2
            Assert.Equal(8, BattleCalculator.CalcDamage(goblin, null, archer, goblin.GetNextSkill().skill, 0, 1, false).GetTargetResult(archer.GetKey()).hit.GetDamage());
        }

        [Fact]
        public void ASkillsStatusEffectStartsStacksOnRefreshAndEndsAsTurnsPass()
        {
            GarriNex.SandBox.RefData.GetInstance().LoadAll();
            PlayerCharacter pc = new PlayerCharacter(Data("{\"pc_uid\":1,\"class_type\":1,\"attack\":40,\"max_hp\":180}"));
            BattleMonster goblin = new BattleMonster(Data("{\"monster_ref_id\":2001,\"level\":1}"));
            AttackHit hit = BattleCalculator.CalcDamage(pc, null, goblin, new Skill(pc, 100004, 1), 0, 1, false).GetTargetResult(goblin.GetKey()).hit;
            // The revision is saved before any hit so the count of later changes can be checked at
            // the end.
            int revision = goblin.GetBattleStatus().revision;

            goblin.__n68aa2e2ee5dff96e3355e6c7(hit);
            // The first hit gives one effect: type 153, 2 turns left, stack 1.
            Assert.Equal((153, 2, 1), (goblin.GetBattleStatus().effects[0].GetEffectType(), goblin.GetBattleStatus().effects[0].GetRemainTurn(), goblin.GetBattleStatus().effects[0].GetStack()));
            goblin.__n68aa2e2ee5dff96e3355e6c7(BattleCalculator.CalcDamage(pc, null, goblin, new Skill(pc, 100004, 1), 0, 1, false).GetTargetResult(goblin.GetKey()).hit);
            // A second hit of the same skill keeps a single effect and raises its stack to 2.
            Assert.Equal(2, Assert.Single(goblin.GetBattleStatus().effects).GetStack());
            goblin.GetBattleStatus().PassTurn();
            // The first PassTurn leaves the effect; the second, at the end of its turns, removes
            // it.
            Assert.Single(goblin.GetBattleStatus().effects);
            goblin.GetBattleStatus().PassTurn();
            Assert.Empty(goblin.GetBattleStatus().effects);
            // The two hits and the removal each count as a change, so the revision rose by at
            // least 3.
            Assert.True(goblin.GetBattleStatus().revision > revision + 2);
        }
    }
}
