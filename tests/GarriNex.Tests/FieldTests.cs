using System.Linq;
using A;
using GarriNex.Field;
using TelteLor.Scene;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The battle field: status markers.</summary>
    public class FieldTests
    {
        public FieldTests() { Engine.Reset(); }

        static FieldStatusEffect[] Shown(string name)
        {
            return Object.FindObjectsOfType<FieldStatusEffect>().Where(f => f.name == "effect/status/" + name && f.gameObject.activeInHierarchy).ToArray();
        }

        static void Change(acm who, params adi[] effects)
        {
            who.iaz().effects = effects.ToList();
            who.iaz().revision++;
            Engine.Step(10);
        }

        [Fact]
        public void AStatusMarkerStartsStaysOnRefreshAndEndsWithItsFinishingEffect()
        {
            AssetManager.PrepareSingleton("key");
            Ui.Add<Pool>("pool");
            Ui.Camera();
            FieldPC pc = Ui.Add<FieldPC>("pc");
            pc.char_data = new atj();
            pc.status_head_dummy = pc.transform;
            pc.gameObject.AddComponent<FieldStatusEffectManager_PC>();
            Engine.Step(2);

            Change(pc.char_data, new adi(123, 9001, 2));
            FieldStatusEffect bomb = Assert.Single(Shown("status_timebomb01_keep"));
            Change(pc.char_data, new adi(123, 9001, 1), new adi(113, 9002, 1));
            Assert.Same(bomb, Assert.Single(Shown("status_timebomb01_keep")));
            Assert.Single(Shown("debuff_sleep"));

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
            pc.char_data = new atj();
            FieldStatusEffectManager_PC mgr = pc.gameObject.AddComponent<FieldStatusEffectManager_PC>();
            Engine.Step(2);
            mgr.AddCustomEffect(7001, 200, "status_sturn", "");

            Change(pc.char_data, new adi(200, 7001, 2));
            Assert.Single(Shown("status_sturn"));
            Change(pc.char_data);
            Assert.Empty(Shown("status_sturn"));
        }
    }
}
