/*
 * Checks the analytics events and the codes they send, an effect spawned from the pool with a
 * rising row inside it, and the UI move helper. The analytics tests compare the codes and values
 * that were recorded against exact expected strings. The effect test waits for an asynchronous
 * spawn, then adds a rising row under the effect and checks its layout and its end event on the
 * caster. The move helper test walks one helper through its moving, holding and restoring steps.
 */
using System.Linq;
using GarriNex.Effect;
using GarriNex.SandBox;
using TelteLor.Scene;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The object an effect plays for: keeps the rising row's end event.</summary>
    public class EffectCaster : MonoBehaviour
    {
        /// <summary>
        /// Set when the rising row reports its end; null until then.
        /// </summary>
        public Effect_ContinuouslyRising rising_end;
        /// <summary>
        /// Nothing in the shown code calls this directly; it runs once the effect's event_callback
        /// points at this object.
        /// </summary>
        void Event_RisingEnd(Effect_ContinuouslyRising r) { rising_end = r; }
    }

    /// <summary>Effects spawned through the pool and run by the player loop; the analytics events; the UI move helper.</summary>
    public class EffectAndEventTests
    {
        public EffectAndEventTests() { Sdk.Boot(); }

        /// <summary>
        /// Recorded event codes in the order they were sent.
        /// </summary>
        static string[] Sent() { return OutsideSdks.GameAnalytics.S.Events.Select(e => e.Code).ToArray(); }

        [Fact]
        public void EachEventFamilySendsItsName()
        {
            // Loads the tables because some events name rows from them, such as the guardian in
            // the atBattle event.
            RefData.GetInstance().LoadAll();
            GA_GarriNexEvent.WriteEvent_Access("Login", 2.5f);
            GA_GarriNexEvent.WriteEvent_StageUsage(BattleType.Regular, 1, 5, 12, 30);
            GA_GarriNexEvent.WriteEvent_StageFinished(BattleType.EventGold, 1, 5, 3, 30, "Clear");
            GA_GarriNexEvent.WriteEvent_Economy_GetGold_InContents(ContentsType.SoldRune, "FireRune", 100);
            GA_GarriNexEvent.WriteEvent_Shop_BuyCashItem(3, "Starter", 100);
            GA_GarriNexEvent.WriteEvent_CompleteContent(2, "FirstWin");
            GA_GarriNexEvent.WriteEvent_atBattleALL(new[] { new A.Guardian { ref_id = 800001 } });
            GA_GarriNexEvent.WriteEvent_Hero(3);
            GA_GarriNexEvent.WriteEvent_RuneEnchant("FireRune", "IceRune");
            GA_GarriNexEvent.WriteEvent_EquipGem("Sword", "Ruby");
            // This call sends two events, why it was discarded and its type, so eleven calls give
            // twelve codes.
            GA_GarriNexEvent.WriteEvent_DiscardedGuardian("Wolf", 2, DiscardWhy._Sold);

            // Numbers are padded in the codes: area 5 becomes Area005 and stage 12 becomes
            // Stage012.
            Assert.Equal(new[]
            {
                "Access:Login", "StageUsage:Regular:Season1:Area005:Stage012", "StageClear:Event(Gold):Stage003",
                "Economy:Gold:Earn:Sold:Rune:FireRune", "Shop:Package:Starter", "Content:Achi:FirstWin",
                "Guardian:atBattle:ALL:불꽃 늑대", "Hero:Created:Sorceress", "Rune:Upgrade:FireRune:With:IceRune", "Gem:Set:Ruby:On:Sword",
                "Guardian:Discarded:Who:Wolf:Why:Sold", "Guardian:Discarded:Type:Moon",
            }, Sent());
            // The fourth event, the gold earned, carries its amount of 100 as its value.
            Assert.Equal(100.0, OutsideSdks.GameAnalytics.S.Events[3].Value);
        }

        [Fact]
        public void APurchaseIsABusinessEventInTheBuildsCurrency()
        {
            new GameObject("AppControl").AddComponent<AppControl>();
            RefData.GetInstance().LoadAll();
            // The product id selects the purchase row, whose price and the currency are sent with
            // the product code.
            GA_GarriNexEvent.WriteEvent_Business("crystal_100", 2101);

            OutsideSdks.GameAnalytics.Event e = Assert.Single(OutsideSdks.GameAnalytics.S.Events);
            Assert.Equal(("Business", "crystal_100", "KRW", 1100.0), (e.Type, e.Code, e.Param1, e.Value));
        }

        [Fact]
        public void TheFunnelSendsEachStepOnceAndOnlyForward()
        {
            GA_GarriNexEvent.WriteEvent_AcqFunnel((FunnelStep)2);
            GA_GarriNexEvent.WriteEvent_AcqFunnel((FunnelStep)2, 5, "Named");
            GA_GarriNexEvent.WriteEvent_AcqFunnel((FunnelStep)2, 5, "Named");
            // A step already sent is not sent again, with or without its sub-step.
            GA_GarriNexEvent.WriteEvent_AcqFunnel((FunnelStep)2);
            // A step behind the last one sent is ignored.
            GA_GarriNexEvent.WriteEvent_AcqFunnel((FunnelStep)1, 50, "Back");
            GA_GarriNexEvent.WriteEvent_AcqFunnel((FunnelStep)3);

            Assert.Equal(new[] { "AcqFunnel:022", "AcqFunnel:022:05Named", "AcqFunnel:033" }, Sent());
        }

        [Fact]
        public void AnEffectSpawnsUnderItsParentAtThePivotAndRunsItsParts()
        {
            AssetManager.PrepareSingleton("key");
            Ui.Add<Pool>("pool");
            Engine.Step();
            Transform parent = new GameObject("slot").transform, pivot = new GameObject("pivot").transform;
            parent.position = new Vector3(1, 2, 0);
            pivot.position = new Vector3(3, 0, 0);

            Effect_BasicParam.AsyncSpawnResult result = new Effect_BasicParam.AsyncSpawnResult();
            Effect_BasicParam.Spawn("ui_item_use", AssetType.Effect, parent, pivot, result);
            // Spawning completes later; the result is filled in once the asset is loaded.
            Assert.True(Ui.Until(() => result.effect_result != null));
            Effect_BasicParam fx = result.effect_result;
            Assert.Same(parent, fx.transform.parent);
            Assert.Equal(pivot.position, fx.transform.position);
            Assert.True(fx.gameObject.activeInHierarchy);

            // A rising row among the effect's parts reports its end to the object the effect plays for.
            EffectCaster caster = Ui.Add<EffectCaster>("caster");
            fx.event_callback = caster.gameObject;
            // The part stays inactive until its component and fields are set, so its enable step
            // sees them.
            GameObject part = new GameObject("rising");
            part.SetActive(false);
            part.transform.SetParent(fx.transform, false);
            Transform source = new GameObject("source").transform;
            source.SetParent(part.transform, false);
            Effect_ContinuouslyRising rising = part.AddComponent<Effect_ContinuouslyRising>();
            rising.obj_source = source;
            rising.delta_distance = 2f;
            rising.delta_time = 0.1f;
            part.SetActive(true);
            // Enabling the row hides its source object.
            Assert.False(source.gameObject.activeSelf);

            float start = Time.time;
            rising.Setup(source.position + new Vector3(0, 0, -5));
            Transform[] row = part.transform.Cast<Transform>().Where(t => t != source).ToArray();
            // A target 5 units away with a spacing of 2 gives copies at 0, 2 and 4.
            Assert.Equal(new[] { 0f, 2f, 4f }, row.Select(t => t.localPosition.x));
            Assert.All(row, t => Assert.True(t.gameObject.activeSelf));
            // The end is not reported at once: six steps in there is still none.
            Engine.Step(6);
            Assert.Null(caster.rising_end);
            Assert.True(Ui.Until(() => caster.rising_end != null));
            // Three copies with a delay of 0.1 each mean at least 0.3 seconds pass before the end.
            Assert.True(Time.time >= start + 0.3f);
        }

        [Fact]
        public void TheMoveHelperMovesHoldsAndRestores()
        {
            UIMoveAndRestoreHelper h = Ui.Add<UIMoveAndRestoreHelper>("helper");
            h.move_target = h.transform;
            h.positions_dest = new Vector3(1, 0, 0);
            h.speed = 10f;

            // Restore fails while the helper has not moved.
            Assert.False(h.Restore(false));
            Assert.True(h.MoveStart(false));
            // A second start is refused while a move is under way.
            Assert.False(h.MoveStart(false));
            Assert.True(Ui.Until(() => h.RunStep == UIMoveAndRestoreHelper.Step.Hold));
            Assert.Equal(h.positions_dest, h.transform.localPosition);
            Assert.True(h.Restore(false));
            Assert.True(Ui.Until(() => h.RunStep == UIMoveAndRestoreHelper.Step.Non));
            // Restoring returns to the start position and ends in the Non step.
            Assert.Equal(Vector3.zero, h.transform.localPosition);
        }
    }
}
