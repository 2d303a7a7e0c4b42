/*
 * Plays the warrior's field attack animations. Each attack looks up an AttackExpression by the
 * skill's animation name, and the start method for that expression's AttackType sets targets,
 * timers and hit effects. Process_Attack then advances that type's step machine using
 * Time.deltaTime, so it runs once per frame until Start_AttackEnd. The shared state is ae_data,
 * cur_pos/target_pos, attack_start_pos and the step end timers. LoadSkillDatas must fill
 * attack_expressions before any attack, and Start_Attack must set ae_data before Process_Attack or
 * IncreaseAttackBlockCount read it. Effect events arrive through Event_Custom; they start the jump
 * flight and can end buff or blade attacks early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleSkill = A.Skill;
using AttackData = A.AttackRecord;
using BattleObject = A.BattleObject;
using TelteLor.Scene;
using TelteLor.MiniJSON;
using GarriNex.Effect;

namespace GarriNex.Field
{
    public class FieldPC_Warrior : FieldPC
    {
        /// <summary>
        /// Prefab that Start_CounterAttack spawns on the warrior itself.
        /// </summary>
        public GameObject effect_counter_attack;

        /// <summary>
        /// Selects which Start_/Process_ pair Start_Attack and Process_Attack dispatch to.
        /// </summary>
        public enum AttackType
        {
            ApproachingAttack,
            UseBuff,
            ThrowBottle,
            JumpAttack,
            BlowBlade,
        }

        [System.Serializable]
        public class AttackExpression
        {
            public string ani_name;
            public int ref_skill_id;
            public int combo_level;
            public string eff_replace_keep;
            public string eff_replace_hit;
            public AttackType attack_type;
            public GameObject effect_data;
            public bool moving_attack = false;
            /// <summary>
            /// Distance from the target's root along x at which the warrior attacks;
            /// CalcAttackDistance scales it by the warrior's facing.
            /// </summary>
            public float attack_distance = 3.5f;
            public float move_attack_distance = 2.3f;
            /// <summary>
            /// attack_move_speed is used for the approach run and the return run.
            /// attack_move_speed2 is used for the slide during a moving attack and for the jump
            /// flight, where Event_Custom overwrites it.
            /// </summary>
            public float attack_move_speed = 15f;
            public float attack_move_speed2 = 15f;

            /// <summary>
            /// Only these two types may be cut short by the "turn_jongryo" event in Event_Custom.
            /// </summary>
            public bool CanEarlyAttackEnd()
            {
                return attack_type == AttackType.UseBuff || attack_type == AttackType.BlowBlade;
            }

            /// <summary>
            /// A coroutine because loading the effect prefab yields. The literal text "null" means
            /// no effect, and effect_data then stays null. Enum.Parse throws if attack_type is not
            /// a member name. Numeric fields are read as doubles and narrowed to float.
            /// </summary>
            public IEnumerator Parse(JsonDic dic)
            {
                ani_name = dic.GetString("ani_name");
                ref_skill_id = dic.GetInt("ref_skill_id");
                combo_level = dic.GetInt("combo_level");
                attack_type = (AttackType)System.Enum.Parse(typeof(AttackType), dic.GetString("attack_type"));
                string eff_res_path = dic.GetString("effect_data");
                if (eff_res_path != "null")
                {
                    AssetLoadResult asset_load_result = new AssetLoadResult();
                    // The ".prefab" suffix is stripped from the stored path before it is passed to
                    // the loader.
                    yield return AssetManager.LoadCharEffectData(eff_res_path.Replace(".prefab", string.Empty), 1, asset_load_result);
                    if (asset_load_result.obj_result != null)
                    {
                        effect_data = asset_load_result.obj_result as GameObject;
                    }
                    else
                    {
                        Debug.LogError("can't load effect data : " + eff_res_path);
                    }
                }
                moving_attack = dic.GetBool("moving_attack");
                attack_distance = (float)dic.GetDouble("attack_distance");
                move_attack_distance = (float)dic.GetDouble("move_attack_distance");
                attack_move_speed = (float)dic.GetDouble("attack_move_speed");
                attack_move_speed2 = (float)dic.GetDouble("attack_move_speed2");
            }
        }

        /// <summary>
        /// Filled by LoadSkillDatas in the order of its name list; element 0 is
        /// FindAttackExpression's fallback, so the array must not be empty.
        /// </summary>
        public AttackExpression[] attack_expressions;

        /// <summary>
        /// The end time of the current step. Every attack type reuses this timer, and each start or
        /// step change overwrites it.
        /// </summary>
        private float attack_step_end_time;
        /// <summary>
        /// Used only by UseBuff, where it holds the time its effect's animation ends.
        /// </summary>
        private float attack_step_end_time_2;

        /// <summary>
        /// The expression of the attack in progress; null until the first Start_Attack.
        /// </summary>
        private AttackExpression ae_data;

        private enum ApproachingAttack_Step
        {
            MoveTo,
            Attack,
            Return,
            BackToStand,
        }

        private ApproachingAttack_Step aa_step;

        private enum JumpAttack_Step
        {
            Prepare,
            Flying,
            Attack,
            Return,
            BackToStand,
        }

        private JumpAttack_Step ja_step;
        private Vector3 attack_start_pos;
        /// <summary>
        /// The target's root plus the attack offset; the point where the approach and the jump end.
        /// </summary>
        private Vector3 attack_target_pos;

        /// <summary>
        /// Matches only on animation name and returns the first hit. combo_level only appears in
        /// the warning. An unknown skill falls back to the first expression instead of failing.
        /// </summary>
        public AttackExpression FindAttackExpression(BattleSkill s, int combo_level)
        {
            foreach (AttackExpression ae in attack_expressions)
            {
                if (ae.ani_name == s.GetAniName())
                {
                    return ae;
                }
            }
            Debug.LogWarning("can't find attack expression : id[" + s.GetSkillId() + "] combo[" + combo_level + "]");
            return attack_expressions[0];
        }

        /// <summary>
        /// Copies the record's skill, target and result into fields before calling base, then
        /// dispatches on the expression's type. It returns a fixed 0.5 rather than the base's
        /// attack time.
        /// </summary>
        public override float Start_Attack(AttackData rad)
        {
            attack_skill = rad.skill;
            target_battle_object = rad.target;
            attack_result = rad.result;
            float attack_time = base.Start_Attack(rad);
            // Recorded after the base call so the Return steps bring the warrior back to where
            // this attack began.
            attack_start_pos = cur_pos;
            ae_data = FindAttackExpression(rad.skill, 1);
            switch (ae_data.attack_type)
            {
                case AttackType.ApproachingAttack:
                    Start_ApproachingAttack();
                    break;
                case AttackType.UseBuff:
                    Start_UseBuff();
                    break;
                case AttackType.ThrowBottle:
                    Start_ThrowBottle();
                    break;
                case AttackType.JumpAttack:
                    Start_JumpAttack();
                    break;
                case AttackType.BlowBlade:
                    Start_BlowBlade();
                    break;
            }
            return 0.5f;
        }

        /// <summary>
        /// Same dispatch as the record overload, but skill and target go straight to the base call.
        /// </summary>
        public override float Start_Attack(BattleSkill s, BattleObject tbo)
        {
            float attack_time = base.Start_Attack(s, tbo);
            attack_start_pos = cur_pos;
            ae_data = FindAttackExpression(s, 1);
            switch (ae_data.attack_type)
            {
                case AttackType.ApproachingAttack:
                    Start_ApproachingAttack();
                    break;
                case AttackType.UseBuff:
                    Start_UseBuff();
                    break;
                case AttackType.ThrowBottle:
                    Start_ThrowBottle();
                    break;
                case AttackType.JumpAttack:
                    Start_JumpAttack();
                    break;
                case AttackType.BlowBlade:
                    Start_BlowBlade();
                    break;
            }
            return 0.5f;
        }

        /// <summary>
        /// Needs ae_data set by a prior Start_Attack.
        /// </summary>
        public override void Process_Attack()
        {
            switch (ae_data.attack_type)
            {
                case AttackType.ApproachingAttack:
                    Process_ApproachingAttack();
                    break;
                case AttackType.UseBuff:
                    Process_UseBuff();
                    break;
                case AttackType.ThrowBottle:
                    Process_ThrowBottle();
                    break;
                case AttackType.JumpAttack:
                    Process_JumpAttack();
                    break;
                case AttackType.BlowBlade:
                    Process_BlowBlade();
                    break;
            }
        }

        /// <summary>
        /// Offset along x only, signed by facing. Example: distance 3.5 with localScale.x of -1
        /// gives (-3.5, 0, 0).
        /// </summary>
        Vector3 CalcAttackDistance(float distance)
        {
            return new Vector3(distance * tr.localScale.x, 0f, 0f);
        }

        /// <summary>
        /// Computes the attack point. For a moving attack, the run stops past it by
        /// move_attack_distance, and the Attack step slides back onto it. Example: 3.5 and 2.3 with
        /// scale.x 1 stops 5.8 units from the target, then slides to 3.5.
        /// </summary>
        void Start_ApproachingAttack()
        {
            aa_step = ApproachingAttack_Step.MoveTo;

            attack_target_pos = target_battle_object.RootPos() + CalcAttackDistance(ae_data.attack_distance);

            if (ae_data.moving_attack)
            {
                target_pos = attack_target_pos + CalcAttackDistance(ae_data.move_attack_distance);
            }
            else
            {
                target_pos = attack_target_pos;
            }
        }

        void Process_ApproachingAttack()
        {
            switch (aa_step)
            {
                case ApproachingAttack_Step.MoveTo:
                    // Exact vector equality is reached because MoveTowards returns the target
                    // itself once it is within one step.
                    if (target_pos != cur_pos)
                    {
                        ani.CrossFade("run01");
                        cur_pos = Vector3.MoveTowards(cur_pos, target_pos, ae_data.attack_move_speed * Time.deltaTime);
                        tr.localPosition = cur_pos;
                    }
                    else
                    {
                        aa_step = ApproachingAttack_Step.Attack;
                        // The 0.1 is taken off the queued clip length so the return begins just
                        // before the attack clip finishes.
                        attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f) - 0.1f;
                        Effect_BasicParam effect = Effect_BasicParam.Spawn(ae_data.effect_data, transform, target_battle_object.Waist(), attack_result);

                        // Retargets the attack point so a moving attack's slide heads back onto
                        // it.
                        target_pos = attack_target_pos;

                        // Each hit event in the effect adds to the block count. An effect with no
                        // hit events has its damage queued directly instead.
                        IncreaseAttackBlockCount(effect.GetHitEventCount());
                        if (effect.GetHitEventCount() <= 0)
                        {
                            FieldControl.instance.InsertQ_ShowDamage(1, 1, 1f, attack_result);
                        }
                    }
                    break;
                case ApproachingAttack_Step.Attack:
                    if (ae_data.moving_attack)
                    {
                        cur_pos = Vector3.MoveTowards(cur_pos, target_pos, ae_data.attack_move_speed2 * Time.deltaTime);
                        tr.localPosition = cur_pos;
                    }
                    if (Time.time >= attack_step_end_time)
                    {
                        aa_step = ApproachingAttack_Step.Return;
                        target_pos = attack_start_pos;
                        // Marks the attack as ending early with no delay as soon as the warrior
                        // turns to run back.
                        SetEarlyAttackEnd(0f);
                    }
                    break;
                case ApproachingAttack_Step.Return:
                    if (target_pos != cur_pos)
                    {
                        ani.CrossFade("run02");
                        cur_pos = Vector3.MoveTowards(cur_pos, target_pos, ae_data.attack_move_speed * Time.deltaTime);
                        tr.localPosition = cur_pos;
                    }
                    else
                    {
                        aa_step = ApproachingAttack_Step.BackToStand;
                        // Waits for the run_back clip, less 0.05, before ending the attack.
                        attack_step_end_time = Time.time + ds_ani.CrossFadeQueued("run_back", 0.05f) - 0.05f;
                    }
                    break;
                case ApproachingAttack_Step.BackToStand:
                    if (Time.time >= attack_step_end_time)
                    {
                        Start_AttackEnd();
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs two independent timers. The clip end switches to the ready pose, and the effect's
        /// animation length ends the attack, so the ready cross-fade is reissued every frame
        /// between the two.
        /// </summary>
        void Start_UseBuff()
        {
            attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f);
            Effect_BasicParam effect = Effect_BasicParam.Spawn(ae_data.effect_data, transform, target_battle_object.Waist(), attack_result);
            attack_step_end_time_2 = Time.time + effect.animation_length;
            if (effect.GetHitEventCount() > 0)
            {
                IncreaseAttackBlockCount(effect.GetHitEventCount());
            }
            else
            {
                FieldControl.instance.InsertQ_ShowDamage(1, 1, 1f, attack_result);
            }
        }

        void Process_UseBuff()
        {
            if(Time.time >= attack_step_end_time)
            {
                ani.CrossFade(GetAttackReadyAni());
            }
            if (Time.time >= attack_step_end_time_2)
            {
                Start_AttackEnd();
            }
        }

        /// <summary>
        /// Attaches the effect to the bones and always adds exactly one block, whatever the
        /// effect's hit events. The IncreaseAttackBlockCount override also sets an early end for
        /// this type.
        /// </summary>
        void Start_ThrowBottle()
        {
            Effect_BasicParam effect = Effect_BasicParam.Spawn(ae_data.effect_data, transform, target_battle_object.Waist(), attack_result);
            effect.Attach_To_Bone_All();
            attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f);

            IncreaseAttackBlockCount(1);
        }

        void Process_ThrowBottle()
        {
            if (Time.time >= attack_step_end_time)
            {
                Start_AttackEnd();
            }
        }

        void Effect_FlyEnd(Effect_Grab_n_Shoot e)
        {
        }

        /// <summary>
        /// Starts in Prepare, which does nothing until the "jump_start" event switches to Flying.
        /// The clip-length timer set here is checked only in the Attack step, so the warrior stays
        /// on the target until the clip ends.
        /// </summary>
        void Start_JumpAttack()
        {
            ja_step = JumpAttack_Step.Prepare;
            attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f) - 0.05f;
            attack_target_pos = target_battle_object.RootPos() + CalcAttackDistance(ae_data.attack_distance);

            Effect_BasicParam effect = Effect_BasicParam.Spawn(ae_data.effect_data, transform, target_battle_object.Waist(), attack_result);
            IncreaseAttackBlockCount(effect.GetHitEventCount());
            if (effect.GetHitEventCount() <= 0)
            {
                FieldControl.instance.InsertQ_ShowDamage(1, 1, 1f, attack_result);
            }
        }

        void Process_JumpAttack()
        {
            switch (ja_step)
            {
                case JumpAttack_Step.Prepare:
                    break;
                case JumpAttack_Step.Flying:
                    if (target_pos != cur_pos)
                    {
                        // attack_move_speed2 here is the value computed in Event_Custom so the
                        // flight lands on time.
                        cur_pos = Vector3.MoveTowards(cur_pos, target_pos, ae_data.attack_move_speed2 * Time.deltaTime);
                        tr.localPosition = cur_pos;
                    }
                    else
                    {
                        ja_step = JumpAttack_Step.Attack;
                    }
                    break;
                case JumpAttack_Step.Attack:
                    if (Time.time >= attack_step_end_time)
                    {
                        ja_step = JumpAttack_Step.Return;
                        target_pos = attack_start_pos;
                        SetEarlyAttackEnd(0f);
                    }
                    break;
                case JumpAttack_Step.Return:
                    if (target_pos != cur_pos)
                    {
                        ani.CrossFade("run02");
                        cur_pos = Vector3.MoveTowards(cur_pos, target_pos, ae_data.attack_move_speed * Time.deltaTime);
                        tr.localPosition = cur_pos;
                    }
                    else
                    {
                        ja_step = JumpAttack_Step.BackToStand;
                        attack_step_end_time = Time.time + ds_ani.CrossFadeQueued("run_back", 0.05f) - 0.05f;
                    }
                    break;
                case JumpAttack_Step.BackToStand:
                    if (Time.time >= attack_step_end_time)
                    {
                        Start_AttackEnd();
                    }
                    break;
            }
        }

        void Start_BlowBlade()
        {
            attack_step_end_time = Time.time + ds_ani.CrossFadeQueued(ae_data.ani_name, 0.05f);
            Effect_BasicParam effect = Effect_BasicParam.Spawn(ae_data.effect_data, transform, target_battle_object.Waist(), attack_result);

            IncreaseAttackBlockCount(effect.GetHitEventCount());
            if (effect.GetHitEventCount() <= 0)
            {
                FieldControl.instance.InsertQ_ShowDamage(1, 1, 1f, attack_result);
            }
        }

        void Process_BlowBlade()
        {
            if (Time.time >= attack_step_end_time)
            {
                Start_AttackEnd();
            }
        }

        public override void Event_Custom(Effect_Custom e)
        {
            // When a jump attack is running, "jump_start" begins the flight toward the attack
            // point.
            if (ae_data != null && ae_data.attack_type == AttackType.JumpAttack)
            {
                if (e.event_name == "jump_start")
                {
                    ja_step = JumpAttack_Step.Flying;
                    target_pos = attack_target_pos;
                    // The speed is the remaining distance over the remaining flight time, with
                    // f_params[0] taken as a frame count at 30 per second. Example: 6 units, frame
                    // 24 (0.8 s) and event_time 0.2 gives 6 / 0.6 = 10 units/s. It is written into
                    // the shared expression, so the value stays for later uses.
                    ae_data.attack_move_speed2 = (target_pos - cur_pos).magnitude / (e.f_params[0] / 30f - e.event_time);
                }
            }
            if (ae_data != null)
            {
                // Ends the attack at once, for UseBuff and BlowBlade only.
                if (e.event_name == "turn_jongryo" && ae_data.CanEarlyAttackEnd())
                {
                    Start_AttackEnd();
                }
            }
            if (e.event_name == "PVP_SpawnGuardians")
            {
                FieldControl.instance.OnEvent_PVP_SpawnGuardians(this);
            }
            if (e.event_name == "PVP_SpawnUI")
            {
                // A negative x scale picks the opponent's presentation UI instead of the player's.
                if (transform.localScale.x < 0f)
                {
                    UI_PvP_Present_OpponentPC.instance.Show();
                }
                else
                {
                    UI_PvP_Present.instance.Show();
                }
            }
            if (e.event_name == "PVP_ShowWeapon")
            {
                rig_man.SetActiveSlot("weapon", true);
            }
        }

        /// <summary>
        /// Enters the Event step and queues the "gdc_event" clip, returning its length. One second
        /// later the coroutine changes the camera's interpolation speed.
        /// </summary>
        public float Start_GDCEvent()
        {
            step = Step.Event;
            float time_tr = ds_ani.CrossFadeQueued("gdc_event", 0.05f);
            StartCoroutine(_KK());
            return time_tr;
        }

        IEnumerator _KK()
        {
            yield return new WaitForSeconds(1f);
            FieldCamera.instance.SetInterpolationSpeed(300f, 100f);
        }

        public override void Start_Hit()
        {
            base.Start_Hit();
        }

        /// <summary>
        /// Uses the Custom1 step. Process_Custom1 returns to stand once the "skill09" clip, less
        /// 0.05, has played.
        /// </summary>
        public void Start_CounterAttack()
        {
            step = Step.Custom1;
            step_end_time = Time.time + ds_ani.CrossFadeQueued("skill09", 0.05f) - 0.05f;
            Effect_BasicParam effect = Effect_BasicParam.Spawn(effect_counter_attack, transform, transform);
        }

        public override void Process_Custom1()
        {
            if (Time.time >= step_end_time)
            {
                Start_Stand();
            }
        }

        /// <summary>
        /// Reads ae_data, so it must only run after Start_Attack. For ThrowBottle and BlowBlade it
        /// also schedules the early end at the target's attack-result play time.
        /// </summary>
        public override void IncreaseAttackBlockCount(float count)
        {
            base.IncreaseAttackBlockCount(count);
            if(ae_data.attack_type == AttackType.ThrowBottle || ae_data.attack_type == AttackType.BlowBlade)
            {
                SetEarlyAttackEnd(target_battle_object.AttackResultPlayTime());
            }
        }

        /// <summary>
        /// Loads the "warrior_skill_data" JSON text and builds one expression per requested name,
        /// keeping the list's order. Each expression's clip is added to the animation under its
        /// ani_name. A missing clip is skipped, but the expression is still kept.
        /// </summary>
        public override IEnumerator LoadSkillDatas(string[] skill_res_list)
        {
            AssetLoadResult asset_load_result = new AssetLoadResult();
            yield return AssetManager.LoadCharData("warrior_skill_data", 1, typeof(TextAsset), asset_load_result);
            if (asset_load_result.obj_result == null)
            {
                Debug.LogError("can't load warrior_skill_data.txt");
                yield break;
            }
            TextAsset txt = asset_load_result.obj_result as TextAsset;
            JsonDic skill_data_root = (JsonDic)Json.Deserialize(txt.text);

            List<AttackExpression> ae_list = new List<AttackExpression>();
            foreach (string skill_name in skill_res_list)
            {
                JsonDic d = skill_data_root.GetDic(skill_name);
                AttackExpression ae = new AttackExpression();
                // Parse runs as a coroutine on AppControl and is awaited, so effect_data is loaded
                // before the clip load begins.
                yield return AppControl.instance.StartCoroutine(ae.Parse(d));
                // Clears the reused result so a missing clip cannot be read from the earlier
                // TextAsset.
                asset_load_result.obj_result = null;
                yield return AssetManager.LoadCharAnimationData(ae.ani_name, 1, asset_load_result);
                if (asset_load_result.obj_result != null)
                {
                    animation.AddClip(asset_load_result.obj_result as AnimationClip, ae.ani_name);
                }
                ae_list.Add(ae);
            }
            attack_expressions = ae_list.ToArray();
        }

        /// <summary>
        /// Returns the keep/hit effect pair when either entry is non-empty. It returns null before
        /// any attack or when both are empty.
        /// </summary>
        public override string[] GetCurAttackExpressReplaceEff()
        {
            if (ae_data != null)
            {
                if (!string.IsNullOrEmpty(ae_data.eff_replace_keep) || !string.IsNullOrEmpty(ae_data.eff_replace_hit))
                {
                    return new string[] { ae_data.eff_replace_keep, ae_data.eff_replace_hit };
                }
            }
            return null;
        }
    }
}
