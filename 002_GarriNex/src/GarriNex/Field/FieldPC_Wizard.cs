/*
 * Runs a wizard character's field attacks from data. LoadSkillDatas must run first: it fills
 * attack_expressions from a JSON skill asset and registers each expression's animation clip. Each
 * attack looks up its expression by the skill's animation name and keeps it in ae_data. The
 * expression's AttackType picks a Start routine, which plays the animation, spawns the effect, and
 * sets end times or a hit count. Process_Attack then dispatches on the same ae_data to a Process
 * routine, which checks Time.time against those end times, or waits for projectiles, before
 * calling Start_AttackEnd. Hit events, custom effect events and Event_RisingEnd can also end the
 * attack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TelteLor.Scene;
using TelteLor.UI;
using TelteLor.MiniJSON;

using GarriNex.Effect;

using Skill = A.Skill;
using AttackRequest = A.AttackRecord;
using BattleObject = A.BattleObject;

namespace GarriNex.Field
{
	public class FieldPC_Wizard :FieldPC
	{
		[Serializable]
		public class AttackExpression
		{
			public string ani_name;
			public int ref_skill_id;
			public int combo_level;
			public string eff_replace_keep;
			public string eff_replace_hit;

			public AttackType attack_type;
			public GameObject effect_data;

			/// <summary>
			/// Event_Custom uses this to decide whether a "turn_jongryo" event may end the current
			/// attack; Grab_n_Shoot and ContinuouslyRising are excluded.
			/// </summary>
			public bool CanEarlyAttackEnd()
			{
				return attack_type == AttackType.Drop 
					|| attack_type == AttackType.UseBuff 
					|| attack_type == AttackType.ChainLightning 
					|| attack_type == AttackType.UseDebuff;
			}

			/// <summary>
			/// A coroutine that fills the fields from one JSON entry; eff_replace_keep and
			/// eff_replace_hit are not read here. Enum.Parse throws unless attack_type names an
			/// AttackType member exactly.
			/// </summary>
			public IEnumerator Parse(JsonDic dic)
			{
				ani_name = dic.GetString("ani_name");
				ref_skill_id = dic.GetInt("ref_skill_id");
				combo_level = dic.GetInt("combo_level");

				attack_type = (AttackType)Enum.Parse(typeof(AttackType), dic.GetString("attack_type"));
				string eff_name = dic.GetString("effect_data");
				// The literal string "null" means the expression has no effect, so effect_data
				// stays null; any other name has ".prefab" stripped before loading.
				if (eff_name != "null")
				{
					AssetLoadResult result = new AssetLoadResult();
					yield return AssetManager.LoadCharEffectData(eff_name.Replace(".prefab", string.Empty), 2, result);
					if (result.obj_result != null)
					{
						effect_data = result.obj_result as GameObject;
					}
					else
					{
						Debug.LogError("can't load effect data : " + eff_name);
					}


				}
			}
		}

		public enum AttackType
		{
			Grab_n_Shoot,
			Drop,
			ContinuouslyRising,
			ChainLightning,
			UseBuff,
			UseDebuff,
		}

		public AttackExpression[] attack_expressions;

		/// <summary>
		/// End time of the attack animation minus a lead, set by each Start routine.
		/// </summary>
		float attack_step_end_time;
		/// <summary>
		/// End time of the spawned effect's animation_length; only Drop and UseDebuff set and read
		/// it.
		/// </summary>
		float attack_step_end_time2;

		/// <summary>
		/// The current attack's expression, shared by the Start, Process and event methods; it is
		/// null until the first attack.
		/// </summary>
		AttackExpression ae_data;
		Effect_BasicParam effect_root;
		Effect_Grab_n_Shoot[] projectiles;

		/// <summary>
		/// Matches on animation name only, and combo_level appears only in the log. When nothing
		/// matches, it falls back to the first entry, which throws if the array is empty.
		/// </summary>
		public AttackExpression FindAttackExpression(Skill s, int combo_level)
		{
			foreach (AttackExpression ae in attack_expressions)
			{
				if (ae.ani_name == s.Anim)
					return ae;
			}

			Debug.LogError("can't find attack expression : id[" + s.Id + "] combo[" + combo_level + "]ani[" + s.Anim +"]");

			return attack_expressions[0];
		}

		/// <summary>
		/// Copies the record's skill, target and result into fields before dispatch, because the
		/// Start routines read target_battle_object and attack_result. It always returns 1 and sets
		/// step_end_time one second ahead.
		/// </summary>
		public override float Start_Attack(AttackRequest rad)
		{
			attack_skill = rad.skill;
			target_battle_object = rad.target;
			attack_result = rad.result;
			float rel = base.Start_Attack(rad);

			ae_data = FindAttackExpression(rad.skill, 1);

			switch (ae_data.attack_type)
			{
				case AttackType.Grab_n_Shoot:
					Start_Grab_n_Shoot();
					break;

				case AttackType.Drop:
					Start_Drop();
					break;
				case AttackType.ContinuouslyRising:
					Start_ContinuouslyRising();
					break;
				case AttackType.ChainLightning:
					Start_ChainLightning();
					break;
				case AttackType.UseBuff:
					Start_UseBuff();
					break;
				case AttackType.UseDebuff:
					Start_UseDebuff();
					break;

			}

			step_end_time = Time.time + 1f;
			return 1f;
		}

		/// <summary>
		/// Same dispatch and fixed one-second result as the overload taking an attack record.
		/// </summary>
		public override float Start_Attack(Skill s, BattleObject tbo)
		{
			float rel = base.Start_Attack(s, tbo);
			ae_data = FindAttackExpression(s, 1);

			switch (ae_data.attack_type)
			{
				case AttackType.Grab_n_Shoot:
					Start_Grab_n_Shoot();
					break;

				case AttackType.Drop:
					Start_Drop();
					break;
				case AttackType.ContinuouslyRising:
					Start_ContinuouslyRising();
					break;
				case AttackType.ChainLightning:
					Start_ChainLightning();
					break;
				case AttackType.UseBuff:
					Start_UseBuff();
					break;
				case AttackType.UseDebuff:
					Start_UseDebuff();
					break;

			}

			step_end_time = Time.time + 1f;
			return 1f;
		}

		public override void Process_Attack()
		{
			switch (ae_data.attack_type)
			{
				case AttackType.Grab_n_Shoot:
					Process_Grab_n_Shoot();
					break;

				case AttackType.Drop:
					Process_Drop();
					break;
				case AttackType.ContinuouslyRising:
					Process_ContinuouslyRising();
					break;
				case AttackType.ChainLightning:
					Process_ChainLightning();
					break;
				case AttackType.UseBuff:
					Process_UseBuff();
					break;
				case AttackType.UseDebuff:
					Process_UseDebuff();
					break;
			}
		}

		void Start_Grab_n_Shoot()
		{
			// Adds the CrossFadeQueued return value to the current time, minus the 0.05 s fade.
			// For example, a return of 1.2 at time 10 gives 11.15.
			attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f, null) - 0.05f;


			Effect_BasicParam eb = Effect_BasicParam.Spawn(ae_data.effect_data, this.transform, target_battle_object.GetHitTransform(), attack_result);

			// Every Effect_Grab_n_Shoot under the spawned root is aimed at the target's weapon
			// position and counts as one hit event.
			projectiles = eb.GetComponentsInChildren<Effect_Grab_n_Shoot>();

			for(int i = 0; i < projectiles.Length; ++i)
			{
				projectiles[i].SetShootTargetPos(target_battle_object.GetWeaponTransform().position);
			}

			effect_root = eb;

			SetHitEventCount(projectiles.Length);
		}

		void Process_Grab_n_Shoot()
		{
			// First waits out the animation, then waits until every projectile reports IsFlyEnd
			// before destroying the effect root and ending the attack.
			if (Time.time < attack_step_end_time)
				return;

			bool all_end = true;
			for (int i = 0; i < projectiles.Length; ++i)
			{
				if (!projectiles[i].IsFlyEnd())
				{
					all_end = false;
					break;
				}
			}

			if (all_end)
			{
				if (effect_root != null)
				{
					UnityEngine.Object.Destroy(effect_root.gameObject);
					effect_root = null;
				}
				Start_AttackEnd();
			}

			// Runs on every call once the animation time has passed, whether or not the
			// projectiles have landed.
			ani.CrossFade(GetAttackReadyAni());
		}

		void Effect_FlyEnd(Effect_Grab_n_Shoot e)
		{
		}

		void Start_Drop()
		{
			attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f, null) - 0.05f;

			// Returns before attack_step_end_time2 is set, so Process_Drop compares against
			// whatever value the field already held.
			if (ae_data.effect_data == null)
			{
				Debug.LogError("effect is null : " + ae_data.ani_name);
				return;
			}


			Effect_BasicParam eb = Effect_BasicParam.Spawn(ae_data.effect_data, this.transform, target_battle_object.GetHitTransform(), attack_result);
			attack_step_end_time2 = Time.time + eb.animation_length;

			// When the effect defines no hit events, the result goes straight to FieldControl
			// instead of through hit events.
			if (eb.GetHitEventCount() <= 0)
			{
				FieldControl.instance.OnEvent_AddToActFieldMonView(1, 1, 1.0f, attack_result);
			}
			else
			{
				SetHitEventCount(eb.GetHitEventCount());
			}
		}

		void Process_Drop()
		{
			// The two timers are independent: the ready pose can return while the effect still
			// plays, and the attack ends only when the effect's length has passed.
			if (Time.time >= attack_step_end_time)
			{
				ani.CrossFade(GetAttackReadyAni());
			}

			if (Time.time >= attack_step_end_time2)
			{
				Start_AttackEnd();
			}
		}

		void Start_ContinuouslyRising()
		{
			// Uses a 0.5 s lead instead of 0.05 s. For example, a return of 2.0 at time 10 gives
			// 11.5.
			attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f, null) - 0.5f;

			Effect_BasicParam eb = Effect_BasicParam.Spawn(ae_data.effect_data, this.transform, target_battle_object.GetHitTransform(), attack_result);
			Effect_ContinuouslyRising rising = eb.GetComponent<Effect_ContinuouslyRising>();
			rising.Setup(target_battle_object.GetHitTransform().position);

			// Unlike Drop and UseBuff, the hit count is set even when it is zero.
			SetHitEventCount(eb.GetHitEventCount());
			if (eb.GetHitEventCount() <= 0)
			{
				FieldControl.instance.OnEvent_AddToActFieldMonView(1, 1, 1.0f, attack_result);
			}
		}

		/// <summary>
		/// Never ends the attack itself; that is left to Event_RisingEnd or to the hit and custom
		/// events.
		/// </summary>
		void Process_ContinuouslyRising()
		{
			if (Time.time >= attack_step_end_time)
			{
				ani.CrossFade(GetAttackReadyAni());
			}
		}

		void Event_RisingEnd(Effect_ContinuouslyRising e)
		{
			UnityEngine.Debug.Log("rise end");
			Start_AttackEnd();
		}

		void Start_ChainLightning()
		{
			attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f, null) - 0.5f;

			Effect_BasicParam eb = Effect_BasicParam.Spawn(ae_data.effect_data, this.transform, target_battle_object.GetHitTransform(), attack_result);
			SetHitEventCount(eb.GetHitEventCount());
			if (eb.GetHitEventCount() <= 0)
			{
				FieldControl.instance.OnEvent_AddToActFieldMonView(1, 1, 1.0f, attack_result);
			}
		}

		void Process_ChainLightning()
		{
			// Ends on the animation timer alone, 0.5 s before the queued clip's returned length
			// runs out.
			if (Time.time >= attack_step_end_time)
			{
				Start_AttackEnd();
			}
		}

		void Start_UseBuff()
		{
			attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f, null) - 0.5f;

			Effect_BasicParam eb = Effect_BasicParam.Spawn(ae_data.effect_data, this.transform, target_battle_object.GetHitTransform(), attack_result);
			if (eb.GetHitEventCount() <= 0)
			{
				FieldControl.instance.OnEvent_AddToActFieldMonView(1, 1, 1.0f, attack_result);
			}
			else
			{
				SetHitEventCount(eb.GetHitEventCount());
			}
		}

		void Process_UseBuff()
		{
			if (Time.time >= attack_step_end_time)
			{
				Start_AttackEnd();
			}
		}

		void Start_UseDebuff()
		{
			attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f, null) - 0.5f;

			Effect_BasicParam eb = Effect_BasicParam.Spawn(ae_data.effect_data, this.transform, target_battle_object.GetHitTransform(), attack_result);
			attack_step_end_time2 = Time.time + eb.animation_length;

			// Expects an Effect_Drop on the spawned root and aims it at the target's hit position.
			Effect_Drop drop = eb.GetComponent<Effect_Drop>();
			drop.SetTargetPos(target_battle_object.GetHitTransform().position);

			if (eb.GetHitEventCount() <= 0)
			{
				FieldControl.instance.OnEvent_AddToActFieldMonView(1, 1, 1.0f, attack_result);
			}
			else
			{
				SetHitEventCount(eb.GetHitEventCount());
			}
		}

		void Process_UseDebuff()
		{
			if (Time.time >= attack_step_end_time)
			{
				ani.CrossFade(GetAttackReadyAni());
			}

			if (Time.time >= attack_step_end_time2)
			{
				Start_AttackEnd();
			}
		}

		public override void Event_HitStart(float _add_damage)
		{
			base.Event_HitStart(_add_damage);

			// Once hit_event_index reaches hit_event_count, the four listed types end early at the
			// target's body. UseBuff and UseDebuff are left out and end by their timers instead.
			if (hit_event_index >= hit_event_count)
			{
				if (ae_data.attack_type == AttackType.Grab_n_Shoot
					|| ae_data.attack_type == AttackType.Drop
					|| ae_data.attack_type == AttackType.ContinuouslyRising
					|| ae_data.attack_type == AttackType.ChainLightning)
				{
					SetEarlyAttackEnd(target_battle_object.GetBodyTransform());
				}
			}
		}


		/// <summary>
		/// The three event names are checked independently. Only "turn_jongryo" needs an attack in
		/// progress, and a negative x scale picks the opponent's PvP panel.
		/// </summary>
		public override void Event_Custom(Effect_Custom e)
		{
			if(ae_data != null)
			{
				if(e.event_name == "turn_jongryo")
				{
					if(ae_data.CanEarlyAttackEnd())
					{
						Start_AttackEnd();
					}
				}
			}
			if(e.event_name == "PVP_SpawnGuardians")
			{
				FieldControl.instance.OnEvent_PVP_SpawnGuardians(this);
			}
			if(e.event_name == "PVP_SpawnUI")
			{
				if(this.transform.localScale.x < 0.0f)
				{
					UI_PvP_Present_OpponentPC.instance.Show();
				}
				else
				{
					UI_PvP_Present.instance.Show();
				}
			}
		}
		
		/// <summary>
		/// Expressions are parsed one at a time through AppControl's coroutine runner.
		/// attack_expressions keeps the order of skill_res_list, so the first name becomes
		/// FindAttackExpression's fallback.
		/// </summary>
		public override IEnumerator LoadSkillDatas(string[] skill_res_list)
		{
			AssetLoadResult result = new AssetLoadResult();
			yield return AssetManager.LoadCharData("wizard_skill_data", 2, typeof(TextAsset), result);
			if (result.obj_result == null)
			{
				Debug.LogError("can't load wizard_skill_data.txt");
				yield break;
			}

			TextAsset ta = result.obj_result as TextAsset;
			JsonDic dic = Json.Deserialize(ta.text) as JsonDic;

			List<AttackExpression> aes = new List<AttackExpression>();
			foreach (string ae_str in skill_res_list)
			{
				JsonDic ae_dic = dic.GetDic(ae_str);
				AttackExpression ae = new AttackExpression();
				yield return AppControl.instance.StartCoroutine(ae.Parse(ae_dic));

				// The shared result still holds the TextAsset, so it is cleared first; otherwise a
				// failed clip load would leave that object to be cast to AnimationClip.
				result.obj_result = null;
				yield return AssetManager.LoadCharAnimationData(ae.ani_name, 2, result);
				if(result.obj_result != null)
				{
					animation.AddClip((AnimationClip)result.obj_result, ae.ani_name);
				}

				aes.Add(ae);
			}
			attack_expressions = aes.ToArray();

		}

		/// <summary>
		/// Returns {keep, hit} when either string is non-empty, and null otherwise, including
		/// before any attack.
		/// </summary>
		public override string[] GetCurAttackExpressReplaceEff()
		{
			if(ae_data != null)
			{
				if((ae_data.eff_replace_keep != null && ae_data.eff_replace_keep.Length > 0)
					|| (ae_data.eff_replace_hit != null && ae_data.eff_replace_hit.Length > 0))
				{
					return (new string[] {ae_data.eff_replace_keep, ae_data.eff_replace_hit});
				}
			}
			return null;
		}
	}
}
