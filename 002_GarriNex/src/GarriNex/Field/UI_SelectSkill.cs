/*
 * Drives the battle skill-selection screen. It builds the player's, guardians' and friend's skill
 * icons from the current PC and battle mode, lays them out, and turns touches or an automatic
 * scorer into the skill that FieldControl then uses. Show and SetupSkills fill the icon list,
 * Start_SelectBegin opens a selection window that the touch handling in Update or
 * Process_AutoSelectSkill closes through Start_SelectEnd, and SetUseSkill and UpdateTurns move
 * cooldowns afterwards. AutoSelectSkillData scores one candidate skill against a target from its
 * computed attack result, CompareActiveSkill orders those scores lowest first, and the same
 * scoring picks the opponent's skill in PVP-style modes. A friend's guardian or PC adds a
 * separately tracked reserved skill with its own cooldown cycle, and the "renewal_ai_skill" patch
 * flag switches between two scoring schemes that the constructor, comparer and final filters all
 * read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;
using GarriNex;
using GarriNex.SandBox;
using GarriNex.Popup;
using GarriNex.CinemaIntro;
using GarriNex.MainUI;
using eBattleMode = A.OfflineGameMode;
using SkillInfo = A.Skill;
using PCData = A.PlayerCharacter;
using ICharacterBaseData = A.BattleObject;
using BattleCommandResult = A.AttackResult;
using BattleCommandActionResult = A.AttackOnTarget;
using GuardianInfo = A.Guardian;
using BattleMonsterInfo = A.BattleMonster;
using SkillSelectInfo = A.SkillSlotData;
using BattleContext = A.BattleContext;
using HitStatusEffect = A.HitStatusEffect;

namespace GarriNex.Field
{
	public class UI_SelectSkill : PopupPanel
	{
		public class SelectSkillInfo
		{
			public UI_SelectSkill_Icon icon;
			public SkillInfo pc_skill;
			public int combo;
			public int remain_slide_count;
		}

		/// <summary>
		/// Scores one candidate skill for the auto-pickers: lower values sort first, so a lower
		/// score means the skill is preferred. The constructor fills every score, so an instance is
		/// ready for CompareActiveSkill as soon as it is built.
		/// </summary>
		public class AutoSelectSkillData
		{
			/// <summary>
			/// Category codes passed to Renew_CalcAttrPriority; only its switch reads them.
			/// </summary>
			const int attr_type_dispel = 1;
			const int attr_type_cure = 2;
			const int attr_type_hp_recovery = 3;
			const int attr_type_shield_recovery = 4;
			const int attr_type_debuff = 5;
			const int attr_type_buff = 6;
			const int attr_type_turn_attack = 7;

			/// <summary>
			/// Score given to a skill that qualifies for the matching category; the steps of 100
			/// keep the categories in the order dispel, cure, HP recovery, shield recovery, debuff,
			/// buff, turn attack.
			/// </summary>
			const int attr_priority_dispel = 100;
			const int attr_priority_cure = 200;
			const int attr_priority_hp_recovery = 300;
			const int attr_priority_shield_recovery = 400;
			const int attr_priority_debuff = 500;
			const int attr_priority_buff = 600;
			const int attr_priority_turn_attack = 700;
			/// <summary>
			/// Starting score meaning no category assigned yet; Renew_CalcAttrPriority keeps
			/// testing categories only while the score is at or above this value.
			/// </summary>
			public const int attribute_priority_base = 10000;
			/// <summary>
			/// Marks a heal that would be wasted at the side's current health; the renewal pickers
			/// skip any candidate scored at or above it. In the older scheme ApplySeries adds this
			/// amount for a negative element comparison.
			/// </summary>
			public const int attribute_priority_latest = 20000;
			const int condition_priority_base = 1;

			/// <summary>
			/// Both score fields start at attribute_priority_base so an unmatched skill sorts
			/// behind every categorised one. attack_result is computed before either scoring path
			/// runs, since both read its per-target hits.
			/// </summary>
			public AutoSelectSkillData(ICharacterBaseData attacker, SkillInfo s, ICharacterBaseData tbo, UI_SelectSkill_Icon i, int slot_index)
			{
				priority_attribute = attribute_priority_base;
				priority_condition = attribute_priority_base;
				skill = s;
				icon = i;
				this.attacker = attacker;
				victim = tbo;
				this.slot_index = slot_index;

				// The current sequence index and battle turn feed the damage calculation, so the
				// result reflects this point in the battle.
				int seqIndex = FieldControl.instance.GetCurSequenceIndex();
				int battleTurn = FieldControl.instance.GetBattleTurnCount();
				BattleObjectData bod = FieldControl.instance.GetBattleObjMgr().GetSequenceData(seqIndex);
				has_condition = this.skill.HasCondition();

				// Computed against the victim's target object; every category and condition check
				// below reads the hits stored in its dicActionResult.
				attack_result = BattleCalculator.CalcDamage(attacker, bod, tbo.GetTargetObject(), skill, battleTurn, seqIndex, false);

				// pc_data is the attacker's own side: side "B" reads the opponent PC's data, any
				// other side the local PC's, and the heal, cure and shield checks all read it.
				if (attacker.GetSide() == "B")
				{
					pc_data = FieldControl.instance.GetOpponentPC().char_data;
				}
				else
				{
					pc_data = FieldControl.instance.GetPC().char_data;
				}

				// The flag picks the scheme: the renewal path fills priority_attribute and
				// priority_condition, the older path fills priority alone.
				if (VersionConfig.IsPatchApplied("renewal_ai_skill") == true)
				{
					Renew_CalcAttrPriority();
					Renew_CalcConditionPriority();
					Renew_CalcPlayerDefaultSkill();
				}
				else
				{
					// In the older scheme each later step may overwrite priority:
					// CalcConditionPriority sets the base, CheckConditionTurn can push it to
					// 1000000, ApplySeries adds an element offset, the DEF_UP check replaces
					// everything with 10, and CheckHealSkill can replace it again with 500 or 501.
					CalcConditionPriority();
					CheckConditionTurn();
					ApplySeries();

					if ( Has_Attr(SkillAttributeValue.attr153_DEF_UP_1))
					{
						priority = 10;
					}

					CheckHealSkill();
				}
			}

			public UI_SelectSkill_Icon icon;
			/// <summary>
			/// Computed attack result read by every category and condition check.
			/// </summary>
			public BattleCommandResult attack_result;
			/// <summary>
			/// Older-scheme score; lower sorts first.
			/// </summary>
			public int priority;
			/// <summary>
			/// Set by CheckHealSkill when the side's health makes the heal pointless; the older
			/// pickers skip such candidates.
			/// </summary>
			public bool heal_skill_wasted;
			/// <summary>
			/// Tie-breaker in CompareActiveSkill: a skill without a condition sorts ahead of one
			/// with a condition.
			/// </summary>
			public bool has_condition;
			public bool has_heal_hp;
			public bool has_heal_shield;
			public SkillInfo skill;
			/// <summary>
			/// Last tie-breaker; the lower slot wins.
			/// </summary>
			public int slot_index;

			/// <summary>
			/// Renewal category score, compared first.
			/// </summary>
			public int priority_attribute;
			/// <summary>
			/// Renewal condition score, compared only when priority_attribute ties.
			/// </summary>
			public int priority_condition;

			ICharacterBaseData attacker;
			ICharacterBaseData victim;

			public PCData pc_data;

			/// <summary>
			/// Attribute lists per category; a skill joins a category only when one of its active
			/// sub records carries one of these attribute types.
			/// </summary>
			static int[] attr_dispel = new int[] { SkillAttributeValue.attr234_STATUS_ALL_EFFECT_CURE_ENEMY};
			static int[] attr_cure = new int[] { SkillAttributeValue.attr234_STATUS_ALL_EFFECT_CURE_ENEMY};
			static int[] attr_hp_recovery = new int[] { SkillAttributeValue.attr202_HP_RECOVERY_RATIO, SkillAttributeValue.attr131_NECROMANCYTON_VALUE_ATK, SkillAttributeValue.attr184_HP_RECOVERY_RATIO_BY_CONDITION};
			static int[] attr_shield_recovery = new int[] { SkillAttributeValue.attr203_CRITICAL_TROOPS_HP_RECOVERY_RATIO, SkillAttributeValue.attr135_NECROMANCYTON_VALUE_SHD };
			static int[] attr_debuff = new int[] { SkillAttributeValue.attr119_DISPEL_BUFF_ALL_ENEMY ,  SkillAttributeValue.attr113_ENEMY_FROZEN, SkillAttributeValue.attr123_ENEMY_DEF_DOWN, SkillAttributeValue.attr124_ENEMY_SPD_DOWN,SkillAttributeValue.attr352_DEBUFF_DEF_ALL , SkillAttributeValue.attr152_DEF_DECREASE_1,SkillAttributeValue.attr354_DEBUFF_SPD_ALL , SkillAttributeValue.attr154_SPD_DECREASE_1, SkillAttributeValue.attr158_HIT_DOWN_2, SkillAttributeValue.attr162_ATK_DECREASE_1, SkillAttributeValue.attr165_DEF_DECREASE_2, SkillAttributeValue.attr168_SPD_DECREASE_2, SkillAttributeValue.attr402_DEBUFF_ATK_FRONT_1, SkillAttributeValue.attr403_DEBUFF_ATK_BACK_1,SkillAttributeValue.attr132_ENEMY_DAMAGE, SkillAttributeValue.attr133_NECROMANCYTON_VALUE_SPD , SkillAttributeValue.attr134_NECROMANCYTON_VALUE_CHL, SkillAttributeValue.attr136_NECROMANCYTON_VALUE_ATK2};
			static int[] attr_buff = new int[] { SkillAttributeValue.attr111_ALL_BUFF_REMOVE, SkillAttributeValue.attr351_ATK_UP_AL, SkillAttributeValue.attr151_ATK_UP_1, SkillAttributeValue.attr353_DEF_UP_AL, SkillAttributeValue.attr153_DEF_UP_1, SkillAttributeValue.attr156_CHL_UP_1, SkillAttributeValue.attr160_HIT_UP_1, SkillAttributeValue.attr164_ATK_UP_2, SkillAttributeValue.attr167_DEF_UP_2, SkillAttributeValue.attr178_ALL_BUFF, SkillAttributeValue.attr179_ALL_BUFF_KEEP_TURN, SkillAttributeValue.attr189_RESURRECTION_ALL_PC, SkillAttributeValue.attr190_RESURRECTION_ALL_PC_MAX_HP_INCREASE };
			static int[] attr_turn_attack = new int[] { SkillAttributeValue.attr216_PASSIVE_NUM_INC , SkillAttributeValue.attr303_ALL_ENEMY_POWER_ATK, SkillAttributeValue.attr304_ALL_ENEMY_POWER_MAGIC };

			static int[] attr_apply_dispel = new int[] { SkillAttributeValue.attr160_HIT_UP_1, SkillAttributeValue.attr351_ATK_UP_AL, SkillAttributeValue.attr151_ATK_UP_1, SkillAttributeValue.attr164_ATK_UP_2, SkillAttributeValue.attr353_DEF_UP_AL, SkillAttributeValue.attr153_DEF_UP_1, SkillAttributeValue.attr167_DEF_UP_2, SkillAttributeValue.attr178_ALL_BUFF, SkillAttributeValue.attr189_RESURRECTION_ALL_PC,SkillAttributeValue.attr156_CHL_UP_1, SkillAttributeValue.attr179_ALL_BUFF_KEEP_TURN };
			static int[] attr_apply_cure = new int[] { SkillAttributeValue.attr352_DEBUFF_DEF_ALL, SkillAttributeValue.attr152_DEF_DECREASE_1, SkillAttributeValue.attr354_DEBUFF_SPD_ALL, SkillAttributeValue.attr154_SPD_DECREASE_1, SkillAttributeValue.attr165_DEF_DECREASE_2, SkillAttributeValue.attr168_SPD_DECREASE_2, SkillAttributeValue.attr158_HIT_DOWN_2, SkillAttributeValue.attr403_DEBUFF_ATK_BACK_1, SkillAttributeValue.attr162_ATK_DECREASE_1, SkillAttributeValue.attr402_DEBUFF_ATK_FRONT_1, SkillAttributeValue.attr123_ENEMY_DEF_DOWN, SkillAttributeValue.attr124_ENEMY_SPD_DOWN, SkillAttributeValue.attr132_ENEMY_DAMAGE, SkillAttributeValue.attr134_NECROMANCYTON_VALUE_CHL, SkillAttributeValue.attr133_NECROMANCYTON_VALUE_SPD };
			/// <summary>
			/// Runs the categories in score order; once one sets priority_attribute below
			/// attribute_priority_base, the later calls return at once, so the first matching
			/// category wins. Example: a skill with both an HP-recovery and a debuff attribute,
			/// used while the side is at 40% HP, gets 300 from the HP step and the debuff step is
			/// skipped.
			/// </summary>
			public void Renew_CalcAttrPriority()
			{
				Renew_CalcAttrPriority(attr_dispel, attr_type_dispel, attr_priority_dispel);
				Renew_CalcAttrPriority(attr_cure, attr_type_cure, attr_priority_cure);
				Renew_CalcAttrPriority(attr_hp_recovery, attr_type_hp_recovery, attr_priority_hp_recovery);
				Renew_CalcAttrPriority(attr_shield_recovery, attr_type_shield_recovery, attr_priority_shield_recovery);
				Renew_CalcAttrPriority(attr_debuff, attr_type_debuff, attr_priority_debuff);
				Renew_CalcAttrPriority(attr_buff, attr_type_buff, attr_priority_buff);
				Renew_CalcAttrPriority(attr_turn_attack, attr_type_turn_attack, attr_priority_turn_attack);
			}

			/// <summary>
			/// Tests one category: for each hit result and each attribute in the list, the skill
			/// must own a sub record with that attribute before the category check runs, and the
			/// first success returns.
			/// </summary>
			void Renew_CalcAttrPriority(int[] attrs, int attr_type,int priority )
			{
				// A score below the base blocks all later categories. attribute_priority_latest is
				// still at or above the base, so a wasted heal can be moved into a later category:
				// an HP heal used at 80% HP that also carries a debuff attribute ends at 500
				// instead of 20000.
				if( priority_attribute < attribute_priority_base )
				{
					return;
				}

				// With no entries in dicActionResult the score is left as it was.
				foreach (BattleCommandActionResult ars in attack_result.dicActionResult.Values)
				{
					for (int i = 0; i < attrs.Length; i++)
					{
						RefSkillActiveSub.RefSkillActiveSub_Record rsasr = Renew_GetRefSkillActiveSubRecord(attrs[i]);
						if( rsasr != null )
						{
							switch (attr_type)
							{
							case attr_type_dispel:
								if (Renew_CheckDispel(attrs[i], ars))
								{
									priority_attribute += priority;
									return;
								}
								break;
							case attr_type_cure:
								if (Renew_CheckCure(attrs[i], ars))
								{
									priority_attribute += priority;
									return;
								}
								break;
							// HP and shield recovery qualify only when the side is hurt enough; on
							// failure the check itself writes attribute_priority_latest and the
							// loop goes on with the next attribute.
							case attr_type_hp_recovery:
								if (Renew_CheckHpRatio(attrs[i]))
								{
									priority_attribute = priority;
									return;
								}
								break;
							case attr_type_shield_recovery:
								if (Renew_CheckShieldRatio(attrs[i]))
								{
									priority_attribute = priority;
									return;
								}
								break;
							// Any debuff or buff attribute the skill owns qualifies with no
							// further check.
							case attr_type_debuff:
							case attr_type_buff:
								priority_attribute = priority;
								return;
							// Turn-gated attacks qualify only once the battle turn count reaches
							// the record's attr_param3.
							case attr_type_turn_attack:
								if (Renew_CheckConditionTurn(rsasr))
								{
									priority_attribute = priority;
									return;
								}
								break;
							}
						}
					}
				}
			}

			/// <summary>
			/// Returns the skill's first active sub record of the given attribute type, or null
			/// when it has none; a null result skips that attribute.
			/// </summary>
			RefSkillActiveSub.RefSkillActiveSub_Record Renew_GetRefSkillActiveSubRecord( int attr )
			{
				foreach (RefSkillActiveSub.RefSkillActiveSub_Record it in this.skill.GetActiveSubRecords() )
				{
					if (attr == it.attr_type)
					{
						return it;
					}
				}

				return null;
			}
			/// <summary>
			/// Dispel looks at effects currently on the victim, while cure below looks at effects
			/// on the attacker's own side.
			/// </summary>
			bool Renew_CheckDispel(int attr, BattleCommandActionResult ars)
			{
				return Renew_CheckAttr(attr, ars, victim, attr_apply_dispel);
			}

			bool Renew_CheckCure(int attr, BattleCommandActionResult ars)
			{
				return Renew_CheckAttr(attr, ars, pc_data, attr_apply_cure);
			}

			/// <summary>
			/// True when the left or right hit carries the attribute and one of the status effects
			/// that hit lists is already present on target; the left hit is checked first.
			/// </summary>
			bool Renew_CheckAttr(int attr, BattleCommandActionResult ars,ICharacterBaseData target, int[] apply_attr )
			{
				if (ars.leftHit != null)
				{
					if (ars.leftHit.hitAttributes.Contains(attr))
					{		
                        foreach (HitStatusEffect it in ars.leftHit.hitSbLists)
						{
							if (target.GetStatusEffects().GetEffect((int)it.effect.type) != null)
							{
								for (int i = 0; i < apply_attr.Length;i++)
								{
									priority_attribute = i;
									return true;
								}
							}
						}						
					}
				}

				if (ars.rightHit != null)
				{
					if (ars.rightHit.hitAttributes.Contains(attr))
					{
                        foreach (HitStatusEffect it in ars.rightHit.hitSbLists)
						{
							if (target.GetStatusEffects().GetEffect((int)it.effect.type) != null)
							{
								for (int i = 0; i < apply_attr.Length; i++)
								{
									priority_attribute = i;
									return true;
								}
							}
						}
					}
				}

				return false;
			}
			/// <summary>
			/// Plain ratio heals qualify at 50% HP or less; the conditional heal also needs at
			/// least 5% shield. Example: HP 0.45 with shield 0.03 fails for attr184 and marks the
			/// skill attribute_priority_latest. Other attributes return false without touching the
			/// score.
			/// </summary>
			bool Renew_CheckHpRatio(int attr)
			{
				switch (attr)
				{
				case SkillAttributeValue.attr202_HP_RECOVERY_RATIO:
				case SkillAttributeValue.attr131_NECROMANCYTON_VALUE_ATK:
				{
					if( pc_data.GetHpRate() <= 0.5f )
					{
						return true;
					}
					else
					{
						priority_attribute = attribute_priority_latest;
					}
					break;
				}
				case SkillAttributeValue.attr184_HP_RECOVERY_RATIO_BY_CONDITION:
				{
					if (pc_data.GetHpRate() <= 0.5f && pc_data.GetShieldRate() >= 0.05f )
					{
						return true;
					}
					else
					{
						priority_attribute = attribute_priority_latest;
					}
					break;
				}
				}

				return false;
			}

			/// <summary>
			/// Shield heals qualify at 50% shield or less, whichever shield attribute matched;
			/// otherwise the skill is marked attribute_priority_latest.
			/// </summary>
			bool Renew_CheckShieldRatio(int attr)
			{
				if (pc_data.GetShieldRate() <= 0.5f )
				{
					return true;
				}
				else
				{
					priority_attribute = attribute_priority_latest;
				}
				return false;
			}

			bool Renew_CheckConditionTurn(RefSkillActiveSub.RefSkillActiveSub_Record rsasr)
			{
				if (FieldControl.instance.GetBattleTurnCount() >= (int)rsasr.attr_param3)
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Renewal condition ranking: priority_condition becomes 1 plus the index of a matched
			/// entry, and lower values sort first.
			/// </summary>
			static int[] conditions = new int[] { ConditionType.Cond5__DOT_POISON, ConditionType.Cond4__DAMAGE_UP, ConditionType.Cond46__DAMAGE_UP_HP_FULL, ConditionType.Cond25__HNT_UP, ConditionType.Cond2__HEAL_UP, ConditionType.Cond42__HP_HEAL_OVER_TIME, ConditionType.Cond44__SHIELD_HEAL_OVER_TIME, 
				ConditionType.Cond3__DEF_UP, ConditionType.Cond45__DEF_UP_LOW_SHIELD, ConditionType.Cond17__DOT_POISON_KEEP_BUFF, ConditionType.Cond18__DOT_POISON_KEEP_SPHERE, ConditionType.Cond24__HNT_UP_2, ConditionType.Cond1__HEAL_UP_KEEP_BUFF, ConditionType.Cond41__HEAL_OVER_TIME_KEEP_BUFF, ConditionType.Cond43__SHIELD_HEAL_OVER_TIME_KEEP_BUFF, ConditionType.Cond28__DEF_UP_ENERGY, ConditionType.Cond38__POWER_ATK_DMG_UP,
				ConditionType.Cond6__POWER_ATK , ConditionType.Cond7__INSIGHT , ConditionType.Cond20__SHIELD_UP , ConditionType.Cond15__DEF_UP_REMIND , ConditionType.Cond16__DEF_UP_IMMORTAL};
			/// <summary>
			/// Older-scheme condition ranking: the first entry found in any hit sets priority to
			/// 100 plus its index.
			/// </summary>
			static int[] priority_array = new int[] { ConditionType.Cond5__DOT_POISON, ConditionType.Cond24__HNT_UP_2,ConditionType.Cond41__HEAL_OVER_TIME_KEEP_BUFF,ConditionType.Cond3__DEF_UP,  ConditionType.Cond45__DEF_UP_LOW_SHIELD, ConditionType.Cond10__MAX_SHIELD_BUFF_DEBUFF,  ConditionType.Cond8__CRITICAL_TOP, ConditionType.Cond15__DEF_UP_REMIND, ConditionType.Cond16__DEF_UP_IMMORTAL,
				ConditionType.Cond25__HNT_UP, ConditionType.Cond42__HP_HEAL_OVER_TIME, ConditionType.Cond4__DAMAGE_UP,  ConditionType.Cond46__DAMAGE_UP_HP_FULL,  ConditionType.Cond17__DOT_POISON_KEEP_BUFF,  ConditionType.Cond6__POWER_ATK, ConditionType.Cond7__INSIGHT, ConditionType.Cond28__DEF_UP_ENERGY };

			/// <summary>
			/// The outer loop does not stop on a match, so the value comes from the last listed
			/// condition any hit carries. Example: hits carrying conditions[0] and conditions[3]
			/// leave priority_condition at 4; a skill with no listed condition keeps
			/// attribute_priority_base.
			/// </summary>
			public void Renew_CalcConditionPriority()
			{
				for (int i = 0; i < conditions.Length ; i++)
				{
					foreach (BattleCommandActionResult ars in attack_result.dicActionResult.Values)
					{
						if (Renew_CheckConditionType(ars, conditions[i]))
						{
							priority_condition = 1 + i;
							break;
						}
					}
				}
			}

			/// <summary>
			/// True when either hand's hit lists the condition type; a null hit counts as no match.
			/// </summary>
			public bool Renew_CheckConditionType(BattleCommandActionResult ars, int condition_type)
			{
				if (ars.leftHit != null)
				{
					if (ars.leftHit.hitConditions.Contains(condition_type))
					{
						{
							return true;
						}
					}
				}

				if (ars.rightHit != null)
				{
					if (ars.rightHit.hitConditions.Contains(condition_type))
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Player-character default skills get 100000 added to both scores, which puts them
			/// behind every other candidate and above attribute_priority_latest, so the renewal
			/// pickers pass over them.
			/// </summary>
			public void Renew_CalcPlayerDefaultSkill()
			{
				if (attacker.GetCharacterType() == "p")
				{
					if (skill.IsDefaultSkill())
					{
						priority_attribute += 100000;
						priority_condition += 100000;
					}
				}
			}
			/// <summary>
			/// Starts at 1000 and returns on the first match, scanning priority_array in order and
			/// every hit for each entry. A skill with the cure attribute returns on the first hit
			/// examined: 1 when that hit would remove an effect the side has, else 1000000.
			/// Example: a first match on Cond3__DEF_UP at index 3 gives 103. With no hits the score
			/// stays 1000.
			/// </summary>
			public void CalcConditionPriority()
			{
				priority = 1000;

				int[] priority_array = UI_SelectSkill.AutoSelectSkillData.priority_array;
				for (int i = 0; i < priority_array.Length; i++)
				{
					foreach (BattleCommandActionResult ars in attack_result.dicActionResult.Values)
					{
						if (HasCureStatusEffect())
						{
							if (Check_CureStatusEffect(ars))
							{
								priority = 1;
							}
							else
							{
								priority = 1000000;
							}
							return;
						}

						if (Check_ConditionType(ars, priority_array[i]))
						{
							priority = i + attr_priority_dispel;
							return;
						}
					}
				}
			}

			/// <summary>
			/// True when any active sub record carries the enemy status-cure attribute.
			/// </summary>
			public bool HasCureStatusEffect()
			{
				foreach (RefSkillActiveSub.RefSkillActiveSub_Record rsasr in skill.GetActiveSubRecords())
				{
					if (rsasr.attr_type == SkillAttributeValue.attr234_STATUS_ALL_EFFECT_CURE_ENEMY )
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// True when a hit carrying the cure attribute lists an effect type the side currently
			/// has; the left hit is checked first.
			/// </summary>
			public bool Check_CureStatusEffect(BattleCommandActionResult ars)
			{
				if (ars.leftHit != null)
				{
					if (ars.leftHit.hitAttributes.Contains(SkillAttributeValue.attr234_STATUS_ALL_EFFECT_CURE_ENEMY ))
					{
                        foreach (HitStatusEffect it in ars.leftHit.hitSbLists)
						{
							if (((ICharacterBaseData)pc_data).GetStatusEffects().GetEffect((int)it.effect.type) != null)
							{
								return true;
							}
						}						
					}
				}

				if (ars.rightHit != null)
				{
					if (ars.rightHit.hitAttributes.Contains(SkillAttributeValue.attr234_STATUS_ALL_EFFECT_CURE_ENEMY ))
					{
                        foreach (HitStatusEffect it in ars.rightHit.hitSbLists)
						{
							if (((ICharacterBaseData)pc_data).GetStatusEffects().GetEffect((int)it.effect.type) != null)
							{
								return true;
							}
						}
					}
				}

				return false;
			}

			/// <summary>
			/// Same test as Renew_CheckConditionType, used by the older scheme.
			/// </summary>
			public bool Check_ConditionType(BattleCommandActionResult ars, int condition_type)
			{
				if (ars.leftHit != null)
				{
					if (ars.leftHit.hitConditions.Contains(condition_type))
					{
						return true;
					}
				}

				if (ars.rightHit != null)
				{
					if (ars.rightHit.hitConditions.Contains(condition_type))
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Turn-gated attacks whose required turn (attr_param3) has not arrived are pushed to
			/// 1000000, behind normal candidates. Example: attr_param3 of 5 on turn 3 gives
			/// 1000000; from turn 5 the score is left alone.
			/// </summary>
			public void CheckConditionTurn()
			{
				foreach (RefSkillActiveSub.RefSkillActiveSub_Record rsasr in this.skill.GetActiveSubRecords())
				{
					if( rsasr.attr_type == SkillAttributeValue.attr216_PASSIVE_NUM_INC || 
						rsasr.attr_type == SkillAttributeValue.attr303_ALL_ENEMY_POWER_ATK || 
						rsasr.attr_type == SkillAttributeValue.attr304_ALL_ENEMY_POWER_MAGIC )
					{
						if( FieldControl.instance.GetBattleTurnCount() < (int)rsasr.attr_param3 )
						{
							priority = 1000000;
						}
					}
				}
			}

			/// <summary>
			/// True when any sub record matches either type.
			/// </summary>
			public bool Has_Attr(int type1, int type2)
			{
				foreach (RefSkillActiveSub.RefSkillActiveSub_Record rsasr in this.skill.GetActiveSubRecords())
				{
					if (rsasr.attr_type == type1 || rsasr.attr_type == type2)
					{
						return true;
					}
				}

				return false;
			}

			public bool Has_Attr(int type)
			{
				foreach (RefSkillActiveSub.RefSkillActiveSub_Record rsasr in this.skill.GetActiveSubRecords())
				{
					if (rsasr.attr_type == type)
					{
						return true;
					}
				}

				return false;
			}			
			
			/// <summary>
			/// Decides whether a heal would be pointless at the side's current health. Each
			/// matching group sets its has_heal flag; a wasted heal returns at once and leaves
			/// priority as it was, otherwise priority becomes 500 for HP or 501 for shield, and the
			/// last matching group wins. Example: an HP-ratio heal at 95% HP is wasted, at 60% it
			/// scores 500.
			/// </summary>
			public void CheckHealSkill()
			{
				heal_skill_wasted = false;
				has_heal_hp = false;
				has_heal_shield = false;

				if (Has_Attr(SkillAttributeValue.attr215_AND_HP_UP_SQUAD, SkillAttributeValue.attr202_HP_RECOVERY_RATIO) == true)
				{
					has_heal_hp = true;
					if (pc_data.GetHpRate() > 0.9f )
					{
						heal_skill_wasted = true;
						return;
					}
					else
					{
						priority = 500;
					}
				}

				if (Has_Attr(SkillAttributeValue.attr240_AND_SHIELD_UP_SQUAD, SkillAttributeValue.attr203_CRITICAL_TROOPS_HP_RECOVERY_RATIO) == true
					)
				{
					has_heal_shield = true;
					// Counts as wasted only when some shield exists and it is above 90%; an empty
					// shield is never treated as full.
					if (pc_data.GetCurShield() > 0 && pc_data.GetShieldRate() > 0.9f )
					{
						heal_skill_wasted = true;
						return;
					}
					else
					{
						priority = 501;
					}
				}

				// The conditional HP heal is wasted above 70% HP or under 5% shield; the
				// conditional shield heal below is wasted under 40% HP or above 70% shield.
				if (Has_Attr(SkillAttributeValue.attr184_HP_RECOVERY_RATIO_BY_CONDITION) == true)
				{
					has_heal_hp = true;
					if (pc_data.GetHpRate() > 0.7f || pc_data.GetShieldRate() < 0.05f )
					{
						heal_skill_wasted = true;
						return;
					}
					else
					{
						priority = 500;
					}
				}

				if (Has_Attr(SkillAttributeValue.attr185_SHIELD_RECOVERY_RATIO_BY_CONDITION ) == true)
				{
					has_heal_shield = true;
					if (pc_data.GetHpRate() < 0.4f || pc_data.GetShieldRate() > 0.7f )
					{
						heal_skill_wasted = true;
						return;
					}
					else
					{
						priority = 501;
					}
				}
			}

			/// <summary>
			/// Adds an element offset from ElementRestraint: 20000 for a negative result, 10000 for
			/// zero and nothing for a positive one, so a positive comparison keeps the lowest
			/// score.
			/// </summary>
			public void ApplySeries()
			{
				int comp = ElementRestraint.Get(attacker.GetElement(), victim.GetSeriesElement() );
				if( comp < 0 )
				{
					priority += attribute_priority_latest;
				}
				else if (comp == 0 )
				{
					priority += attribute_priority_base;
				}
			}

			/// <summary>
			/// Older-scheme counterpart of Renew_CalcPlayerDefaultSkill; the constructor does not
			/// call it.
			/// </summary>
			public void CheckPlayerDefaultSkill()
			{
				if (attacker.GetCharacterType() == "p")
				{
					if (skill.IsDefaultSkill())
					{
						priority += 100000;
					}
				}
			}
		}

		/// <summary>
		/// Orders candidates lowest score first: renewal compares priority_attribute and then
		/// priority_condition, older compares priority. Both then put skills without a condition
		/// first and finally the lower slot_index first; 0 means a full tie.
		/// </summary>
		public class CompareActiveSkill : IComparer<AutoSelectSkillData>
		{
			public int Compare(AutoSelectSkillData a, AutoSelectSkillData b)
			{
				if (VersionConfig.IsPatchApplied("renewal_ai_skill") == true)
				{
					if (a.priority_attribute < b.priority_attribute)
					{
						return -1;
					}
					else if (a.priority_attribute > b.priority_attribute)
					{
						return 1;
					}

					if (a.priority_condition < b.priority_condition)
					{
						return -1;
					}
					else if (a.priority_condition > b.priority_condition)
					{
						return 1;
					}

					if (a.has_condition == false && b.has_condition == true)
					{
						return -1;
					}
					else if (a.has_condition == true && b.has_condition == false)
					{
						return 1;
					}

					//순서
					if (a.slot_index < b.slot_index)
					{
						return -1;
					}
					else if (a.slot_index > b.slot_index)
					{
						return 1;
					}
				}
				else
				{
					if (a.priority < b.priority)
					{
						return -1;
					}
					else if (a.priority > b.priority)
					{
						return 1;
					}

					if (a.has_condition == false && b.has_condition == true)
					{
						return -1;
					}
					else if (a.has_condition == true && b.has_condition == false)
					{
						return 1;
					}

					if (a.slot_index < b.slot_index)
					{
						return -1;
					}
					else if (a.slot_index > b.slot_index)
					{
						return 1;
					}
				}


				return 0;
			}
		}

		/// <summary>
		/// Cached singleton; OnDestroy clears it so the next access to instance loads a fresh copy.
		/// </summary>
		static UI_SelectSkill _instance;
		public Transform icon_root;

		public UI_SelectSkill_GuardianInfo[] g_infos;
		public UI_SelectSkill_Icon[] pc_icons;
		public UI_SelectSkill_Icon[] g1_icons;
		public UI_SelectSkill_Icon[] g2_icons;
		public UI_SelectSkill_Icon[] g3_icons;
		public UI_SelectSkill_Icon fg_icon;
		public UI_SelectSkill_Icon fpc_icon;
		
		public MeshSprite type_icon;
		public MeshSprite pc_image;

		public GameObject effect_series_star;
		public GameObject effect_series_moon;
		public GameObject effect_series_sun;

		/// <summary>
		/// For each guardian group, how many of its icons SetupSkills left inactive.
		/// </summary>
		protected int[] g_icon_hidden_counts = new int[4];

		public Transform friend_board;
		
		public ButtonControl btn_exit;
		public UnityEngine.AudioClip audio_skill_click;
		public UnityEngine.AudioClip audio_skill_single;
		public UnityEngine.AudioClip audio_skill_double;
		public UnityEngine.AudioClip audio_skill_triple;

		public UI_SelectSkill_Tip skill_tip;
		
		public MeshSprite stage_image;
		public TextLabel stage_text;
		public TextLabel turn_count;
		public TextLabel acc_turn_count;

		public Transform boss_root_event_skill;
		public MeshSprite boss_event_skill_icon;
		public TextLabel boss_event_skill_wait;
		public Transform boss_rage_board;
		public Collider boss_special_skill_col;
		/// <summary>
		/// True while the boss rage-skill tip is shown by a touch on boss_special_skill_col.
		/// </summary>
		bool show_boss_skill_tip = false;

		public ButtonControl btn_auto_select;
		public MeshSprite image_auto_select;
		public UnityEngine.Texture[] image_auto_select_texs;
		public UnityEngine.Texture[] mode_texs;

		public UnityEngine.Texture[] tex_pc;
		public ButtonControl btn_speed_x2;
		public MeshSprite image_speed_select;
		public UnityEngine.Texture[] image_speed_select_texs;
		public TextLabel remain_time_speed_up;

		protected SpeedUpTimeService speedup_time_service;
		/// <summary>
		/// Time.time of the next once-per-second speed-up refresh; 0 or less stops
		/// UpdateTimeService.
		/// </summary>
		protected float next_update_time = 0;


		public UI_SelectSkill_SkillBoard skill_board;

		public UI_SelectSkill_ChallengeBoard challenge_board;
		public Transform challenge_turn_bonus;
		public Transform challenge_finish_bonus;
		public Transform challenge_last_attack_bonus;

		public TextLabel txt_turn_bonus;
		public TextLabel txt_finish_bonus;
		public TextLabel txt_last_attack_bonus;

		public UI_SelectSkill_MonsterTip monster_tip;

		public UnityEngine.Animation ani_controlboard;

		public GameObject effect_auto;
		public GameObject effect_speed_2x;

		protected PCData cur_pc;
		protected SkillDataContainer pc_skills;
		protected SkillSelectInfo pc_skill_selected;

		/// <summary>
		/// Opened by Start_SelectBegin and closed by Start_SelectEnd; both manual and automatic
		/// selection require it.
		/// </summary>
		protected bool select_icon_enabled = false;

		/// <summary>
		/// The chosen icon; null after SetupSkills until a selection is made, and GetSelectedSkill
		/// and GetSelectedGuardian read it.
		/// </summary>
		protected UI_SelectSkill_Icon selected_skill;

		/// <summary>
		/// Icons in the order SetupSkills added them: PC slots, guardian groups, then friend
		/// guardian and friend PC.
		/// </summary>
		protected UI_SelectSkill_Icon[] icons;
		/// <summary>
		/// Icon under the finger while a touch is held; it stays pressed together with icons that
		/// share its skill.
		/// </summary>
		protected UI_SelectSkill_Icon cur_down;
		protected FieldMonster cur_down_monster;
		protected PVPReplayScene replayer;

		/// <summary>
		/// Lazily loads the field/UI_SelectSkill prefab on first use, attaches it to the camera and
		/// runs InitSingleton, which hides it until Show.
		/// </summary>
		public static UI_SelectSkill instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("field/UI_SelectSkill", typeof(GameObject))) as GameObject;
					obj.name = "UI_SelectSkill";
					_instance = obj.GetComponent<UI_SelectSkill>();

					if (_instance != null)
					{
						FieldUI_AttachData.AttachToCamera(_instance);
						_instance.InitSingleton();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Auto-select state lives in UI_SelectBattleEnv; reads fall back to false before that
		/// exists, while writes require it.
		/// </summary>
		protected bool auto_select_skill
		{
			get
			{
				if (UI_SelectBattleEnv.IsCreated() == false) return false;
				return UI_SelectBattleEnv.instance.IsAutoSelect;
			}

			set
			{
				UI_SelectBattleEnv.instance.IsAutoSelect = value;
			}
		}

		protected bool speed_up_x2
		{
			get
			{
				if (UI_SelectBattleEnv.IsCreated() == false) return false;
				return UI_SelectBattleEnv.instance.IsSpeedX2Select;
			}

			set
			{
				UI_SelectBattleEnv.instance.IsSpeedX2Select = value;
			}
		}

		/// <summary>
		/// Registers this object as the singleton and starts it hidden with the tooltips off; Show
		/// activates it later.
		/// </summary>
		public virtual void InitSingleton()
		{
			_instance = this;

			this.gameObject.SetActive(false);

			btn_exit.SetCallback(gameObject, "OnBtnExit");
			skill_tip.gameObject.SetActive(false);

			skill_board.gameObject.SetActive(true);

			monster_tip.gameObject.SetActive(false);
		}

		public virtual void OnDestroy()
		{
			_instance = null;
		}

		public void DiscardResources()
		{
		}

		/// <summary>
		/// Shows the boss rage-skill badge when the target monster has a rage skill, using its icon
		/// texture name with a "_rage" suffix; nothing changes without a FieldControl, a badge root
		/// or a target.
		/// </summary>
		public void SetChallengeBossRageSkillInfo()
		{
			if (FieldControl.instance == null) return;
			if (boss_root_event_skill != null)
			{
				if (FieldControl.instance.GetTargetMonster() != null)
				{
					BattleMonsterInfo bmi = FieldControl.instance.GetTargetMonster().GetBattleMonsterInfo();
					if (bmi.GetRageSkill() != null)
					{
						boss_root_event_skill.gameObject.SetActive(true);
						string skillIconTex = bmi.GetRageSkillRef().icon_image + "_rage";

						boss_event_skill_icon.SetTexture(skillIconTex, AssetType.TEXTURE);
					}
					else
					{
						boss_root_event_skill.gameObject.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the screen for the current battle: picks the PC (from the replay in replay
		/// modes), builds the skill icons and, in PVP-like modes, the opponent's skill list, then
		/// resets mode-specific labels and boards. The fade-in runs only when the panel was
		/// inactive, so a second Show just refreshes the contents.
		/// </summary>
		public virtual void Show(bool reset_skill_cooltime)
		{
			// Only Normal mode shows the accumulated turn label, starting at 0;
			// UpdateBattleTurnCount fills it as turns pass.
			if (FieldControl.instance.GetBattleMode() == eBattleMode.Normal)
			{
				acc_turn_count.gameObject.SetActive(true);
				acc_turn_count.SetText(MultiLangTable.GetString("STAGE_BATTLE_ACCUMULATE_TURN_COUNT", new object[] { "0" }));
			}
			else
			{
				acc_turn_count.gameObject.SetActive(false);
			}

			// Stage progress text is hidden in PVP, PVP replay and friend battles.
			stage_text.gameObject.SetActive(FieldControl.instance.GetBattleMode() != eBattleMode.PVP
				&& FieldControl.instance.GetBattleMode() != eBattleMode.Replay_PVP
				&& FieldControl.instance.GetBattleMode() != eBattleMode.FriendBattle
				);

			boss_root_event_skill.gameObject.SetActive(false);

			if (FieldControl.instance.GetBattleMode() == eBattleMode.Replay_PVP || FieldControl.instance.GetBattleMode() == eBattleMode.Replay_Challenge)
			{
				// PVP Replay 와 Stage 의 차이로 인해 이렇게 풀어서 처리 해야 함
				replayer = FieldControl.instance.GetBattleContext().replay_scene;
				cur_pc = replayer.GetReplayData().GetPC();
			}
			else
			{
				cur_pc = PlayerData.GetInstance().GetPCList().GetCurrentPC();
			}

			// SetupSkills depends on cur_pc, pc_skills and pc_skill_selected being set here first.
			pc_skills = cur_pc.GetSkills();
			pc_skill_selected = cur_pc.GetSkillSelectInfo();

			if (cur_pc.GetPartnerGuardian() != null)
			{
				type_icon.gameObject.SetActive(true);
				type_icon.SetTexture(GuardianInfo.GetElementTypeIcon(cur_pc.GetPartnerGuardian().GetElementType()), AssetType.TEXTURE);
			}
			else
			{
				type_icon.gameObject.SetActive(false);
			}			

			SetupSkills(reset_skill_cooltime);

			if( FieldControl.instance.GetBattleMode() == eBattleMode.PVP || FieldControl.instance.GetBattleMode() == eBattleMode.Replay_PVP || FieldControl.instance.GetBattleMode() == eBattleMode.FriendBattle)
			{
				SetupOpponentSkills();
			}


			// A mode index beyond mode_texs leaves the stage image unchanged.
			int mode_index = FieldControl.instance.GetBattleModeIndex();
			if (mode_index < mode_texs.Length)
			{
				stage_image.SetTexture(mode_texs[mode_index]);
			}

			if (challenge_finish_bonus != null)
			{
				challenge_finish_bonus.gameObject.SetActive(false);
			}

			if (challenge_turn_bonus != null)
			{
				challenge_turn_bonus.gameObject.SetActive(false);
			}

			if ( challenge_last_attack_bonus != null )
			{
				challenge_last_attack_bonus.gameObject.SetActive(false);
			}

			// Challenge mode and its replay get the challenge board; the bonus rows stay hidden
			// until ShowChallengeModeLastScore.
			if (FieldControl.instance.GetBattleContext().battle_mode == eBattleMode.Challenge || FieldControl.instance.GetBattleContext().battle_mode == eBattleMode.Replay_Challenge)
			{
				challenge_board.Setup();
				challenge_board.gameObject.SetActive(true);
			}
			else
			{
				challenge_board.gameObject.SetActive(false);
			}

			if (gameObject.activeSelf == false)
			{
				btn_exit.btn_enable = true;
				gameObject.SetActive(true);
				FadeIn();
			}

			btn_auto_select.gameObject.SetActive(false);
			btn_speed_x2.gameObject.SetActive(false);

			if (UI_SelectBattleEnv.IsCreated() == true)
			{
				UI_SelectBattleEnv.instance.ApplyStart = true;
			}

			effect_series_star.gameObject.SetActive(false);
			effect_series_moon.gameObject.SetActive(false);
			effect_series_sun.gameObject.SetActive(false);

			// PC types start at 1, so type 1 uses tex_pc[0].
			pc_image.SetTexture(tex_pc[cur_pc.GetPCType() - 1]);
		}

		/// <summary>
		/// Reveals the bonus rows one by one: finish at 0.1 s, last attack at 0.25 s and turn at
		/// 0.4 s after the start.
		/// </summary>
		IEnumerator _ShowChallengeModeLastScore()
		{
			yield return new WaitForSeconds(0.1f);

			challenge_finish_bonus.gameObject.SetActive(true);

			yield return new WaitForSeconds(0.15f);

			challenge_last_attack_bonus.gameObject.SetActive(true);

			yield return new WaitForSeconds(0.15f);

			challenge_turn_bonus.gameObject.SetActive(true);
		}

		/// <summary>
		/// Formats each bonus with N0 group separators, hides all three rows and starts the
		/// staggered reveal. Example: 12345 shows as 12,345 under an English culture.
		/// </summary>
		public void ShowChallengeModeLastScore(int turn_bonus, int finish_bonus, int last_atack_bonus)
		{
			txt_turn_bonus.SetText(turn_bonus.ToString("N0"));
			txt_finish_bonus.SetText(finish_bonus.ToString("N0"));
			txt_last_attack_bonus.SetText(last_atack_bonus.ToString("N0"));

			challenge_turn_bonus.gameObject.SetActive(false);
			challenge_finish_bonus.gameObject.SetActive(false);
			challenge_last_attack_bonus.gameObject.SetActive(false);

			Coroutine routine =  StartCoroutine(_ShowChallengeModeLastScore());
		}

		/// <summary>
		/// Also fades out a leave-field popup that is open along with this panel; OnFadeEnd
		/// deactivates the panel once its own fade-out ends.
		/// </summary>
		public void Hide()
		{
			if( UI_Popup.instance.gameObject.activeSelf && UI_Popup.instance.leave_field_popup == true )
			{
				UI_Popup.instance.FadeOut();
			}
			FadeOut();
		}
		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Shows the turns left before the boss event skill; the rage board appears once the count
		/// reaches 0 or below.
		/// </summary>
		public void SetEventSkillInfo(int remain_turn)
		{
			boss_event_skill_wait.SetText(remain_turn.ToString());
			if (remain_turn <= 0)
			{
				boss_rage_board.gameObject.SetActive(true);
			}
			else
			{
				boss_rage_board.gameObject.SetActive(false);
			}
		}

		//상대방 스킬 부분도 적용하려고 하는 거임
		public virtual void SetupOpponentSkills()
		{
			// Builds opponent_skills in a fixed order: the default skill for the opponent's PC
			// type at index 0, then the opponent's slots 1 and 2, then active guardian skills, and
			// every entry gets its cooldown reset. _ProcessOpponentSelect falls back to index 0
			// and AutoSelectActiveSkill_Opponent starts scanning at 1.
			PCData opponent_pc = FieldControl.instance.GetBattleContext().opponent_pc;
			GuardianInfo[] opponent_guardians = FieldControl.instance.GetBattleContext().opponent_guardians;

			int[] defaultSkills = SkillConst.GetDefaultSkills();
			int default_skill_id = defaultSkills[opponent_pc.GetPCType() - 1];
			List<SkillInfo> sis = new List<SkillInfo>();
			// Slot set 1 is used outside PVP; in PVP the defense record's set id comes before the
			// opponent's own current set.
			int slot_set_id = 1;

			if (FieldControl.instance.GetBattleMode() == eBattleMode.PVP)
			{
				BattleContext context = FieldControl.instance.GetBattleContext();
				if( context.pvp_match.defense_data != null )
				{
					slot_set_id = (int)context.pvp_match.defense_data.cur_defense_slot_set_id;
				}
				else if (context.pvp_match.opponent_data != null)
				{					
					slot_set_id = opponent_pc.GetSkillSelectInfo().GetCurrentSlotSetId();
				}
			}

            long[] skillIds = opponent_pc.GetSkillSelectInfo().GetPcSkillSlot(slot_set_id).ToArray();

            // Slot index 0 is not read because the default skill takes that place; a slot id of 0
            // reads as empty without an error log.
            for (int i = 0; i < 3; i++)
            {
				SkillInfo skillInfo = null;
				if (i == 0)
				{
					skillInfo = opponent_pc.GetSkills().Get(default_skill_id);
					if (skillInfo == null)
					{
						Debug.LogError("no default skill : "+ default_skill_id);
					}
				}
				else
				{
					skillInfo = opponent_pc.GetSkills().Get((int)skillIds[i]);
					if (skillInfo == null && skillIds[i] != 0)
					{
						Debug.LogError("no pc skill : "+ (int)skillIds[i]);
					}
				}

				if (skillInfo != null)
				{
					sis.Add(skillInfo);
				}
            }
			for(int i=0;i< opponent_guardians.Length;i++)
			{
				GuardianInfo gi = opponent_guardians[i];
				if (gi == null) continue;
				for (int j = 1; j <= 3; j++ )
				{
					// Skill 1 is taken only from the first guardian, later guardians add only
					// skills 2 and 3, and passive skills are left out.
					if (j == 1 && i != 0)
					{
						continue;
					}

					SkillInfo si = gi.GetSkill(j);
					if (si == null)
					{
						continue;
					}

					if (si.IsPassive() == true)
					{
						continue;
					}
					sis.Add(si);
				}
			}
			
			opponent_skills = sis.ToArray();

			foreach (SkillInfo si in opponent_skills)
			{
				si.ResetCoolTime(true);
			}
		}

		/// <summary>
		/// Filled by SetupOpponentSkills; read by the opponent pickers and UpdateOpponentSkillTurn.
		/// </summary>
		protected SkillInfo[] opponent_skills;

		/// <summary>
		/// Fills the icons for the selection screen and, when asked, numbers them and resets their
		/// cooldowns. A pressed icon is released first so no press state carries over to the new
		/// icons.
		/// </summary>
		public virtual void SetupSkills(bool reset_skill_cool_time)
		{
			if (cur_down != null)
			{
				SkillIcon_OnUp(cur_down);
				HideToolTip();
				cur_down = null;
			}
			selected_skill = null;
			
			int[] defaultSkills = SkillConst.GetDefaultSkills();
			int default_skill_id = defaultSkills[ cur_pc.GetPCType() - 1];

            // Slot set 1 in replays, 5 in PVP and the PC's current set otherwise.
            long[] skillIds = null;
			if (FieldControl.instance.GetBattleMode() == eBattleMode.Replay_PVP || FieldControl.instance.GetBattleMode() == eBattleMode.Replay_Challenge)
			{
				skillIds = pc_skill_selected.GetPcSkillSlot(1).ToArray();
			}
            else if (FieldControl.instance.GetBattleMode() == eBattleMode.PVP)
            {
                skillIds = pc_skill_selected.GetPcSkillSlot(5).ToArray();
            }
            else
            {
                skillIds = pc_skill_selected.GetCurrentPcSkillSlot().ToArray();
            }

            List<UI_SelectSkill_Icon> skill_icons = new List<UI_SelectSkill_Icon>();

            // pc_icons[0] holds the default skill for the PC type, pc_icons[1] and [2] the slot 1
            // and 2 skills; an icon without a skill is hidden and left out of icons.
            for (int i = 0; i < 3; i++)
            {
				SkillInfo skillInfo = null;
				if (i == 0)
				{
					skillInfo = pc_skills.Get(default_skill_id);
					if (skillInfo == null)
					{
						Debug.LogError("no default skill : "+ default_skill_id);
					}
				}
				else
				{
					skillInfo = pc_skills.Get((int)skillIds[i]);
				}

				if (skillInfo != null)
				{
					pc_icons[i].gameObject.SetActive(true);
					pc_icons[i].Setup(skillInfo);
					skill_icons.Add(pc_icons[i]);
				}
				else
				{
					pc_icons[i].gameObject.SetActive(false);
				}
            }

			GuardianInfo[] guardians;
			if (FieldControl.instance.GetBattleMode() == eBattleMode.Replay_PVP || FieldControl.instance.GetBattleMode() == eBattleMode.Replay_Challenge)
			{
				// PVP Replay 와 Stage 의 차이로 인해 이렇게 풀어서 처리 해야 함
				PVPReplayData replayData = FieldControl.instance.GetBattleContext().replay_scene.GetReplayData();
				guardians = replayData.GetGuardians().ToArray();
			}
			else
			{
                // PVP uses guardian slot set 5, matching the skill slots above; replays take their
                // guardians from the replay data.
                long[] guardianIds = cur_pc.GetGuardianSlotIds();

                if (FieldControl.instance.GetBattleMode() == eBattleMode.PVP)
                {
                    guardianIds = pc_skill_selected.GetGuardianSlot(5).ToArray();
                }
                guardians = GuardianManager.instance.GetGuardiansBySlot(guardianIds);
			}

			// Group i uses the g1, g2 or g3 icons, and a missing guardian hides its info and all
			// its icons. Skills fill the group's icons from the front, skipping missing ones, and
			// the unused tail is hidden. Example: a second guardian with only skill 3 shows one
			// icon and counts the rest as hidden.
			for (int i = 0; i < g_infos.Length; i++)
			{
				UI_SelectSkill_Icon[] g_icons = g1_icons;
				switch (i)
				{
					case 0:
						g_icons = g1_icons;
						break;
					case 1:
						g_icons = g2_icons;
						break;
					case 2:
						g_icons = g3_icons;
						break;
				}

				if (i >= guardians.Length || guardians[i] == null)
				{
					g_infos[i].gameObject.SetActive(false);
					foreach (UI_SelectSkill_Icon k in g_icons)
					{
						k.gameObject.SetActive(false);
					}

					g_icon_hidden_counts[i] = g_icons.Length;
				}
				else
				{
					g_infos[i].gameObject.SetActive(true);
					foreach (UI_SelectSkill_Icon k in g_icons)
					{
						k.gameObject.SetActive(true);
					}

					GuardianInfo g = guardians[i];
					g_infos[i].Setup(g);

					int num = 0;
					for (int j = 1; j <= 3; j++)
					{
						if (j == 1 && i != 0)
						{
							continue;
						}
						SkillInfo si = g.GetSkill(j);
						if (si == null)
						{
							g_icons[num].gameObject.SetActive(false);
						}
						else
						{
							g_icons[num].gameObject.SetActive(true);
							g_icons[num].Setup(g,si);
							skill_icons.Add(g_icons[num]);
							num++;
						}
					}

					for (int j = num; j < g_icons.Length; j++)
					{
						g_icons[j].gameObject.SetActive(false);
					}

					g_icon_hidden_counts[i] = 0;
					for (int j = 0; j < g_icons.Length; j++)
					{
						if (g_icons[j].gameObject.activeSelf == false)
						{
							g_icon_hidden_counts[i]++;
						}
					}

				}
			}

			// A friend PC, a friend guardian or both bring up the friend board; their icons join
			// icons but not the layout, and their skills go to friend_skills for the reservation
			// cycle.
			friend_pc = FieldControl.instance.GetFriendPCData();
			friend_guardian = FieldControl.instance.GetFriendGuardianData();

			List<SkillInfo> sis = new List<SkillInfo>();
			friend_skills = null;
			if( friend_pc == null && friend_guardian == null )
			{
				friend_board.gameObject.SetActive(false);
				reserved_friend_skill_type = -1;
			}
			else
			{
				friend_board.gameObject.SetActive(true);

				if( friend_guardian != null )
				{
					fg_icon.gameObject.SetActive(true);
					fg_icon.Setup_FriendGuardian(friend_guardian);

					for (int i = 1; i <= 3; i++ )
					{
						SkillInfo si = friend_guardian.GetSkill(i);
						if (si == null)
						{
							continue;
						}

						if (si.IsPassive() == true)
						{
							continue;
						}

						si.ResetCoolTime(true);

						sis.Add(si);
					}
					skill_icons.Add(fg_icon);
				}
				else
				{
					fg_icon.gameObject.SetActive(false);
				}				

				if( friend_pc != null )
				{
					fpc_icon.gameObject.SetActive(true);
					fpc_icon.Setup_FriendPC(friend_pc);		

					friend_pc_skill_active = friend_pc.GetSkills();
					friend_pc_skill_selected = friend_pc.GetSkillSelectInfo();
					skillIds = friend_pc_skill_selected.GetCurrentPcSkillSlot().ToArray();
					// Only the friend PC's slots 1 to 3 that its slot array actually has are read.
					for (int i = 1; i <= 3 && i < skillIds.Length; i++ )
					{
						SkillInfo si = friend_pc_skill_active.Get((int)skillIds[i]);
						if (si != null)
						{
							si.ResetCoolTime(true);
							sis.Add(si);
						}
					}
					skill_icons.Add(fpc_icon);
				}
				else
				{
					fpc_icon.gameObject.SetActive(false);
				}


				friend_skills = sis.ToArray();

				// Resetting these flags before AutoSelectNextSkill_Friend lets its first pick
				// start the other friend skills' cooldowns.
				first_select_friend_guardian_skill = true;
				first_select_friend_pc_skill = true;
				last_selected_friend_skill_index = 0;

				AutoSelectNextSkill_Friend();
			}

			icons = skill_icons.ToArray();

			RearrangeSkillIcons();

			// slot_index starts at 1 in icon order, so the default skill is slot 1, which
			// AutoSelectActiveSkill skips. Without a reset the icons keep the numbers from an
			// earlier call, and friend skills are left out of this cooldown reset.
			if( reset_skill_cool_time == true )
			{
				int slot_index = 1;

	            foreach (UI_SelectSkill_Icon it in icons)
	            {
					it.slot_index = slot_index;
					slot_index++;

					if( it.pc_skill != null && it.is_friend == false )
					{
						it.pc_skill.ResetCoolTime(true);
					}
				}
			}
		}

		/// <summary>
		/// Places non-friend icons side by side by their widths and shifts icon_root left by half
		/// the total, centring the row. Example: three 100-wide icons sit at 50, 150 and 250 with
		/// the root at -150, so their centres land at -100, 0 and 100.
		/// </summary>
		protected void RearrangeSkillIcons()
		{
			float x = 0;
			float length = 0;

			foreach (UI_SelectSkill_Icon it in icons)
			{
				if (it.is_friend == true)
				{
					continue;
				}
				x += it.GetLocalWidth() / 2;
				it.transform.localPosition = new Vector3(x, 0, 0);
				x += it.GetLocalWidth() / 2;

				length += it.GetLocalWidth();
			}

			icon_root.transform.localPosition = new Vector3(-length / 2, 0, 0);
		}

		/// <summary>
		/// Presses the icon plus other icons that share the same skill object, at most three icons
		/// in total.
		/// </summary>
		protected void SkillIcon_OnDown(UI_SelectSkill_Icon sel_icon)
		{
			int count = 1;
			sel_icon.OnDown();
			foreach (UI_SelectSkill_Icon icon in icons)
			{
				if (icon == sel_icon) continue;
				if (icon.pc_skill != sel_icon.pc_skill) continue;

				// 같은 스킬은 동시에 열림 상태
				icon.OnDown();
				count++;
				if (count >= 3)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Releases the same group that SkillIcon_OnDown pressed, with the same limit of three
		/// icons.
		/// </summary>
		protected void SkillIcon_OnUp(UI_SelectSkill_Icon sel_icon)
		{
			int count = 1;
			sel_icon.OnUp();
			foreach (UI_SelectSkill_Icon icon in icons)
			{
				if (icon == sel_icon) continue;
				if (icon.pc_skill != sel_icon.pc_skill) continue;

				// 같은 스킬은 동시에 열림 상태
				icon.OnUp();
				count++;
				if (count >= 3)
				{
					break;
				}
			}			
		}

		/// <summary>
		/// Scores each usable non-friend skill except slot 1, sorts lowest first and returns the
		/// first acceptable icon, or null. Skills that are passive, not active or still cooling are
		/// not scored. The target is the opponent PC in PVP, PVP replay and friend battles,
		/// otherwise the current target monster.
		/// </summary>
		UI_SelectSkill_Icon AutoSelectActiveSkill()
		{			
			List<AutoSelectSkillData> ll = new List<AutoSelectSkillData>();

			foreach (UI_SelectSkill_Icon it in icons)
			{
				if (it.slot_index == 1)
					continue;
				if (it.is_friend)
					continue;
				if (it.pc_skill.IsPassive())
					continue;			
                if (!it.pc_skill.IsActiveSkill())
					continue;
				if (it.pc_skill.GetRemainCoolTurn() > 0)
				{
					continue;
				}

				AutoSelectSkillData d = null;
				if (FieldControl.instance.GetBattleMode() == eBattleMode.PVP || FieldControl.instance.GetBattleMode() == eBattleMode.Replay_PVP || FieldControl.instance.GetBattleMode() == eBattleMode.FriendBattle)
				{
					d = new AutoSelectSkillData(it.pc_skill.GetOwner(), it.pc_skill, FieldControl.instance.GetOpponentPC().char_data, it, it.slot_index);
				}
				else
				{
					d = new AutoSelectSkillData(it.pc_skill.GetOwner(), it.pc_skill, FieldControl.instance.GetTargetMonster().GetBattleMonsterInfo(), it, it.slot_index);
				}

				ll.Add(d);
			}
			ll.Sort(new CompareActiveSkill());

			if (ll.Count == 0)
			{
				return null;
			}

			// 우선순위를 고려하여 스킬을 선택한다
			if (VersionConfig.IsPatchApplied("renewal_ai_skill") == true)
			{
				// Renewal candidates at attribute_priority_latest or above are passed over, as are
				// older-scheme candidates with a wasted heal; when all are passed over the result
				// is null.
				foreach(AutoSelectSkillData it in ll)
				{
					// 시리즈보정 극대화 스킬이 반환된 경우는 의미가 없j으므로 빠름
					if( it.priority_attribute >= AutoSelectSkillData.attribute_priority_latest )
					{
						continue;
					}
					return it.icon;
				}
			}
			else
			{
				foreach (AutoSelectSkillData it in ll)
				{
					if (it.heal_skill_wasted == true)
					{
						continue;
					}
					return it.icon;
				}
			}

			return null;
		}

		/// <summary>
		/// Waits 0.1 s after Start_SelectBegin, then takes the scored pick or, failing that,
		/// icons[0] with the default skill, and closes the selection.
		/// </summary>
		void Process_AutoSelectSkill()
		{
			if( Time.time < this.select_begin_time + 0.1f )
			{
				return;
			}
			if (icons == null || icons.Length <= 0) return;
			selected_skill = AutoSelectActiveSkill();

			if (selected_skill == null)
			{
				selected_skill = icons[0];
			}

			Start_SelectEnd();
		}

		/// <summary>
		/// Used for replays: selects the first icon bound to the recorded skill object; a skill on
		/// no icon leaves the selection unchanged.
		/// </summary>
		public void SetReplaySkill(SkillInfo skill)
		{
			for(int i=0;i<icons.Length;i++)
			{
				if( icons[i].pc_skill == skill )
				{
					selected_skill = icons[i];
					break;
				}
			}
		}

		/// <summary>
		/// Runs auto-selection while it is on and the window is open, then touch handling only when
		/// the input layer is BACK_UI; any other layer releases a held icon and stops here.
		/// </summary>
		void Process_SelectSkill()
		{
			if (auto_select_skill == true)
			{
				if (select_icon_enabled == true)
				{
					Process_AutoSelectSkill();
				}
			}

			if( InputModule.layer != eTouchLayer.BACK_UI )
			{
				if (cur_down != null)
				{
					SkillIcon_OnUp(cur_down);
					cur_down = null;
				}
				return;
			}


			// A touch down on an icon presses it and opens its tooltip; elsewhere it checks the
			// colliders of living monsters.
			TouchData data = InputModule.SingleTouchDown();
			if (data != null)
			{
				cur_down_monster = null;
				if (cur_down != null)
				{
					SkillIcon_OnUp(cur_down);
					cur_down = null;
				}

				cur_down = TouchSkillIcon(data);
				if (cur_down != null)
				{
					SkillIcon_OnDown(cur_down);
					ShowToolTip(cur_down);
				}
				else
				{
					if (FieldControl.instance.GetSquad() != null)
					{
						Collider col = InputModule.HitCollider(data.pos);
						Squad squad = FieldControl.instance.GetSquad();
						foreach (FieldMonster m in squad.monsters)
						{
							if (m.IsDead()) continue;

							if (m.collider != null)
							{
								if (m.collider == col)
								{
									// The slot of a monster whose tip opened is stored in
									// PlayerPrefs under monster_target_slot; the tapped monster
									// becomes the target even when no tip opens.
									if( monster_tip.Show(m) == true )
									{
										cur_down_monster = m;
										PlayerPrefs.SetInt("monster_target_slot", m.GetFormSlotId());
									}
									FieldControl.instance.ChangeTargetMonster(m);
									break;
								}
							}
						}
					}
				}
			}

			// Sliding from a held icon to another icon moves the press and the tooltip; sliding
			// off all icons keeps the old one pressed.
			data = InputModule.SingleTouchMove();
			if (data != null)
			{
				if (cur_down != null)
				{
					UI_SelectSkill_Icon t = TouchSkillIcon(data);
					if (t != null)
					{
						if (t != cur_down)
						{
							if (cur_down != null)
							{
								SkillIcon_OnUp(cur_down);
								cur_down = null;
							}
							cur_down = t;
							SkillIcon_OnDown(cur_down);
							ShowToolTip(cur_down);
						}
					}
				}
			}


			// On release it hides any monster tip, then selects the icon under the finger at
			// release time rather than where the touch began, and only in manual mode with the
			// window open; releasing off an icon selects nothing.
			data = InputModule.SingleTouchUp();
			if (data != null)
			{
				if (cur_down_monster != null)
				{
					monster_tip.Hide();
					cur_down_monster = null;
				}

				if (cur_down != null)
				{
					SkillIcon_OnUp(cur_down);
					cur_down = null;

					UI_SelectSkill_Icon t = TouchSkillIcon(data);
					HideToolTip();

					if (select_icon_enabled == true)
					{
						if (auto_select_skill == false)
						{
							if (CanSelectSkillIcon(t) == true)
							{
								selected_skill = t;
								Start_SelectEnd();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The boss rage-skill tip stays up only while the boss collider is held; a touch elsewhere
		/// or any release hides it.
		/// </summary>
		void Process_BossSkillTip()
		{
			TouchData data = null;

			data = InputModule.SingleTouchDown();
			if (data != null)
			{
				Collider col = InputModule.HitCollider(data.pos);
				if (col == boss_special_skill_col)
				{
					BattleMonsterInfo bmi = FieldControl.instance.GetTargetMonster().GetBattleMonsterInfo();
					if (bmi.GetRageSkill() != null)
					{
						UI_MonsterCondition.instance.boss_skill_tip.Show(bmi.GetRageSkill().GetRef());
						show_boss_skill_tip = true;
					}
				}
				else if( show_boss_skill_tip == true )
				{
					UI_MonsterCondition.instance.boss_skill_tip.Hide();
					show_boss_skill_tip = false;
				}
			}

			data = InputModule.SingleTouchUp();
			if (data != null)
			{

				if (show_boss_skill_tip == true)
				{
					UI_MonsterCondition.instance.boss_skill_tip.Hide();
					show_boss_skill_tip = false;
				}

			}

		}

		/// <summary>
		/// Manual selection needs a ready, non-passive, non-friend skill and is refused in both
		/// replay modes.
		/// </summary>
		public bool CanSelectSkillIcon ( UI_SelectSkill_Icon i)
		{
			if (i == null)
			{
				return false;
			}

			if (i.pc_skill == null)
			{
				return false;
			}

			if (i.pc_skill.IsPassive() == true)
			{
				return false;
			}

			if (i.pc_skill.IsReady() == false)
			{
				return false;
			}
			if (i.is_friend == true)
			{
				return false;
			}
			if (FieldControl.instance.GetBattleMode() == eBattleMode.Replay_PVP || FieldControl.instance.GetBattleMode() == eBattleMode.Replay_Challenge)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Maps a touch to the icon whose collider it hit; null when nothing is hit or icons has
		/// not been built.
		/// </summary>
		UI_SelectSkill_Icon TouchSkillIcon(TouchData touch)
		{
			Collider col = InputModule.HitCollider(touch.pos);
			if (col == null)
			{
				return null;
			}

			if (icons == null) return null;

			foreach (UI_SelectSkill_Icon icon in icons)
			{
				if (icon.col == col)
				{
					return icon;
				}
			}

			return null;
		}

		/// <summary>
		/// Shows the PC's element effect only when ElementRestraint gives a positive result against
		/// the monster's element, and for each guardian the matching series effect plus its
		/// passive-buff effect under the same rule; a zero or negative result hides them.
		/// </summary>
		public void RefreshSeriesState( BattleMonsterInfo bmi )
		{
			effect_series_star.gameObject.SetActive(false);
			effect_series_moon.gameObject.SetActive(false);
			effect_series_sun.gameObject.SetActive(false);
			int comp = ElementRestraint.Get(cur_pc.GetElement(), bmi.GetElement());
			if (comp > 0)
			{
				if (cur_pc.GetElement() == Element.Star)
				{
					effect_series_star.gameObject.SetActive(true);
				}
				else if (cur_pc.GetElement() == Element.Moon)
				{
					effect_series_moon.gameObject.SetActive(true);
				}
				else if (cur_pc.GetElement() == Element.Sun)
				{
					effect_series_sun.gameObject.SetActive(true);
				}
			}

			foreach( UI_SelectSkill_GuardianInfo g in g_infos )
			{
				if( g != null )
				{
					g.effect_series_star.gameObject.SetActive(false);
					g.effect_series_moon.gameObject.SetActive(false);
					g.effect_series_sun.gameObject.SetActive(false);
					if (g.guardian != null)
					{
						int comp2 = ElementRestraint.Get(g.guardian.GetSeriesElement(), bmi.GetElement() );
						if (comp2 > 0)
						{
							if (g.guardian.GetSeriesElement() == Element.Star)
							{
								g.effect_series_star.gameObject.SetActive(true);
							}
							else if (g.guardian.GetSeriesElement() == Element.Moon)
							{
								g.effect_series_moon.gameObject.SetActive(true);
							}
							else if (g.guardian.GetSeriesElement() == Element.Sun)
							{
								g.effect_series_sun.gameObject.SetActive(true);
							}

							g.effect_passive_buff.gameObject.SetActive(true);
						}
						else if ((comp2 < 0))
						{
							g.effect_passive_buff.gameObject.SetActive(false);
						}
						else
						{
							g.effect_passive_buff.gameObject.SetActive(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same display against a PC opponent: its series element is compared when it has a linked
		/// guardian (id above 0), its own element otherwise.
		/// </summary>
		public void RefreshSeriesState( PCData pc_data )
		{
			effect_series_star.gameObject.SetActive(false);
			effect_series_moon.gameObject.SetActive(false);
			effect_series_sun.gameObject.SetActive(false);
			int comp = 0;
			if( pc_data.GetLinkedGuardianId() > 0 )
			{
				comp = ElementRestraint.Get(cur_pc.GetElement(), pc_data.GetSeriesElement());
			}
			else
			{
				comp = ElementRestraint.Get(cur_pc.GetElement(), pc_data.GetElement());
			}
			if (comp > 0)
			{
				if (cur_pc.GetElement() == Element.Star)
				{
					effect_series_star.gameObject.SetActive(true);
				}
				else if (cur_pc.GetElement() == Element.Moon)
				{
					effect_series_moon.gameObject.SetActive(true);
				}
				else if (cur_pc.GetElement() == Element.Sun)
				{
					effect_series_sun.gameObject.SetActive(true);
				}
			}

			foreach( UI_SelectSkill_GuardianInfo g in g_infos )
			{
				if( g != null )
				{
					g.effect_series_star.gameObject.SetActive(false);
					g.effect_series_moon.gameObject.SetActive(false);
					g.effect_series_sun.gameObject.SetActive(false);
					if (g.guardian != null)
					{
						int comp2 = 0;

						if (pc_data.GetLinkedGuardianId() > 0)
						{
							comp2 = ElementRestraint.Get(g.guardian.GetSeriesElement(), pc_data.GetSeriesElement());
						}
						else
						{
							comp2 = ElementRestraint.Get(g.guardian.GetSeriesElement(), pc_data.GetElement());
						}
						if (comp2 > 0)
						{
							if (g.guardian.GetSeriesElement() == Element.Star)
							{
								g.effect_series_star.gameObject.SetActive(true);
							}
							else if (g.guardian.GetSeriesElement() == Element.Moon)
							{
								g.effect_series_moon.gameObject.SetActive(true);
							}
							else if (g.guardian.GetSeriesElement() == Element.Sun)
							{
								g.effect_series_sun.gameObject.SetActive(true);
							}

							g.effect_passive_buff.gameObject.SetActive(true);
						}
						else if ((comp2 < 0))
						{
							g.effect_passive_buff.gameObject.SetActive(false);
						}
						else
						{
							g.effect_passive_buff.gameObject.SetActive(false);
						}
					}
				}
			}
		}

		void ShowToolTip(UI_SelectSkill_Icon skill_icon)
		{
			skill_tip.Show(skill_icon);
		}
		/// <summary>
		/// SendMessage with DontRequireReceiver raises no error if the tip has no Hide receiver.
		/// </summary>
		protected void HideToolTip()
		{
			skill_tip.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Order each frame: selection input, boss tip, stage progress text, turn labels.
		/// </summary>
		public override void Update()
		{
			base.Update();

			Process_SelectSkill();
			Process_BossSkillTip();
			UpdateRemainCount();
			UpdateBattleTurnCount();
		}

		protected float select_begin_time;

		/// <summary>
		/// Opens the selection window and records select_begin_time for the auto-pick delay; the
		/// skill board fades out while the player picks.
		/// </summary>
		public void Start_SelectBegin()
		{
			select_icon_enabled = true;
			BaseControl.EnableControl(icon_root, select_icon_enabled);
			select_begin_time = Time.time;
			skill_board.FadeOut();
		}

		/// <summary>
		/// Closes the window before notifying FieldControl, so no further pick happens in the same
		/// selection.
		/// </summary>
		public void Start_SelectEnd()
		{
			select_icon_enabled = false;
			BaseControl.EnableControl(icon_root, select_icon_enabled);
			FieldControl.instance.End_SelectSkill();
			skill_board.FadeIn();
		}

		/// <summary>
		/// Both getters need selected_skill to be set.
		/// </summary>
		public GuardianInfo GetSelectedGuardian()
		{
			return selected_skill.guardian;
		}

		public SkillInfo GetSelectedSkill()
		{
			return selected_skill.pc_skill;
		}

		/// <summary>
		/// Turn value last shown; a change in FieldControl's turn count refreshes the labels.
		/// </summary>
		protected int last_battle_turn = 0;


		/// <summary>
		/// With bBegin true this only starts the icon's use display. With bBegin false it restarts
		/// the used skill's cooldown and, when bUpdateCoolTurn is set, advances one cool turn on
		/// every other non-friend icon that has a skill.
		/// </summary>
		public void SetUseSkill( UI_SelectSkill_Icon target_icon, bool bBegin, bool NoEffect , bool bUpdateCoolTurn )
		{
			target_icon.SetUse( bBegin, NoEffect );

			if (bBegin == true)
			{

			}
			else
			{
				target_icon.pc_skill.ResetCoolTime(false);

				if (bUpdateCoolTurn == true)
				{
					foreach (UI_SelectSkill_Icon i in icons)
					{
						if( i != target_icon && i.pc_skill != null && i.is_friend == false )
						{
							i.pc_skill.PassCoolTurn();
						}
					}
				}
			}
		}

		public void SetUseSkill(bool bBegin , bool NoEffect )
		{
			SetUseSkill(selected_skill, bBegin, NoEffect, true);
		}

		/// <summary>
		/// Advances one cool turn on every icon except the selected one, without the friend check
		/// that SetUseSkill makes.
		/// </summary>
		public void UpdateTurns()
		{
			foreach (UI_SelectSkill_Icon i in icons)
			{
				if( i != selected_skill )
				{
					if (i.pc_skill != null)
					{
						i.pc_skill.PassCoolTurn();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing when the squad has no living monsters or during a fade. A running cinematic
		/// intro gets the skip message instead; in a tutorial a locked-exit popup opens, otherwise
		/// the leave-field popup.
		/// </summary>
		void OnBtnExit(ButtonControl b)
		{

			Squad squad = FieldControl.instance.GetSquad();

			if (squad != null)
			{
				if (squad.GetAliveMonsterCount() == 0)
					return;
			}

			if (fading == true)
			{
				return;
			}

			if( CI_Control.ci_instance != null )
			{
				CI_Control.ci_instance.gameObject.SendMessage("OnBtnSkip", b, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if( UI_Tutorial.instance.gameObject.activeSelf )
				{
					UI_Popup.Spawn_BattleExitLocked_Tutorial();
				}
				else
				{				
					UI_Popup.Spawn_LeaveField();
				}
			}
		}

		/// <summary>
		/// On resume only, with a field in play and BACK_UI input, it skips a running cinematic or
		/// opens the leave-field popup; tutorials get neither.
		/// </summary>
		private void OnApplicationPause(bool pause)
		{
			if (pause)
			{
			}
			else
			{
				if (FieldControl.instance == null)
				{
					return;
				}
				if (InputModule.layer != eTouchLayer.BACK_UI)
				{
					return;
				}

				if( CI_Control.ci_instance != null )
				{
					CI_Control.ci_instance.gameObject.SendMessage("OnBtnSkip", btn_exit, SendMessageOptions.DontRequireReceiver);
				}
				else 
				{
					if( UI_Tutorial.instance.gameObject.activeSelf )
					{
					}
					else
					{
						UI_Popup.Spawn_LeaveField();
					}
				}
			}
		}		

		/// <summary>
		/// Rewrites the stage progress text, with the current sequence index and count, only when
		/// FieldControl's squad reference changes, such as when a new squad appears.
		/// </summary>
		void UpdateRemainCount()
		{
			bool bForceUpdate = false;
			if( FieldControl.instance == null )
			{
				return;
			}
			if (FieldControl.instance.GetSquad() != cur_squad)
			{
				cur_squad = FieldControl.instance.GetSquad();
				bForceUpdate = true;
			}

			if (cur_squad == null)
				return;

			if (bForceUpdate == false)
				return;
			
			stage_text.SetText(MultiLangTable.GetString("BATTLE_UI_BATTLE_COUNT", new object[] { FieldControl.instance.GetCurSequenceIndex(), FieldControl.instance.GetSequenceCount() })); 
		}

		protected Squad cur_squad = null;

		/// <summary>
		/// On a turn change it updates the turn labels, formats the accumulated count with N0 and
		/// plays the control board animation.
		/// </summary>
		void UpdateBattleTurnCount()
		{
			if (FieldControl.instance == null) return;
			if( FieldControl.instance.GetBattleTurnCount() != last_battle_turn )
			{								
				last_battle_turn = FieldControl.instance.GetBattleTurnCount();
				turn_count.SetText(last_battle_turn.ToString());
				if (acc_turn_count != null)
				{
					acc_turn_count.SetText(MultiLangTable.GetString("STAGE_BATTLE_ACCUMULATE_TURN_COUNT", new object[] { FieldControl.instance.GetBattleTurnAllCount().ToString("N0") }));
				}
				bool bPlay = ani_controlboard.Play();
				
			}
		}

		/// <summary>
		/// Schedules the first speed-up refresh one second ahead and triggers the speed-up handler
		/// on UI_SelectBattleEnv when it exists.
		/// </summary>
		public void StartUpdateTimeService()
		{
			next_update_time = Time.time + 1;
			if (UI_SelectBattleEnv.IsCreated() == true)
			{
				UI_SelectBattleEnv.instance.OnBtnSpeedUp(null);
			}
		}
		/// <summary>
		/// Once per second shows the speed-up time left in its largest whole unit: days, else
		/// hours, minutes or seconds. Example: 1 day 5 hours shows the day format with 1. Less than
		/// a second left turns speed-up off and stops the refresh, as do an expired time and a
		/// missing service.
		/// </summary>
		void UpdateTimeService()
		{
			if (next_update_time <= 0)
			{
				return;
			}

			if (next_update_time < Time.time )
			{
				if (speedup_time_service == null)
				{
					remain_time_speed_up.gameObject.SetActive(false);
					next_update_time = 0;
					return;
				}
				DateTime expireTime = DateTime.Parse(speedup_time_service.expire_time);
				TimeSpan remain_time = expireTime - DateTime.UtcNow;
				if (remain_time.TotalSeconds > 0)
				{
					remain_time_speed_up.gameObject.SetActive(true);
					if (remain_time.Days > 0)
					{
						remain_time_speed_up.SetText(MultiLangTable.GetString("COMMON_REMAIN_TIME_FORMAT_DAY", new object[] { remain_time.Days.ToString() }));
					}
					else if (remain_time.Hours > 0)
					{
						remain_time_speed_up.SetText(MultiLangTable.GetString("COMMON_REMAIN_TIME_FORMAT_HOUR", new object[] { remain_time.Hours.ToString() }));
					}
					else if (remain_time.Minutes > 0)
					{
						remain_time_speed_up.SetText(MultiLangTable.GetString("COMMON_REMAIN_TIME_FORMAT_MINUTE", new object[] { remain_time.Minutes.ToString() }));
					}
					else if (remain_time.Seconds > 0)
					{
						remain_time_speed_up.SetText(MultiLangTable.GetString("COMMON_REMAIN_TIME_FORMAT_SECOND", new object[] { remain_time.Seconds.ToString() }));
					}
					else
					{
						// 시간 0일때는 종료
						speed_up_x2 = false;
						effect_speed_2x.SetActive(false);
						image_speed_select.SetTexture(image_speed_select_texs[1]);
						remain_time_speed_up.gameObject.SetActive(false);
						next_update_time = 0;
						return;
					}
				}
				else
				{
					remain_time_speed_up.gameObject.SetActive(false);
					next_update_time = 0;
					return;
				}
				next_update_time = Time.time + 1;
			}
		}

		/// <summary>
		/// Plays the passive-affected effect on each icon whose non-passive skill ref id is in
		/// skills.
		/// </summary>
		public void SpawnEffect_AffectedPassiveSkills(HashSet<int> skills)
		{
			if (icons == null || icons.Length <= 0 ) return;
			foreach( UI_SelectSkill_Icon it in icons )
			{
				if (it.pc_skill == null)
					continue;
				if (it.pc_skill.IsPassive())
					continue;
				if (skills.Contains(it.pc_skill.GetRefId()))
				{
					it.SpawnPassiveAffectedEffect();
				}
			}
		}

		/// <summary>
		/// friend_skills holds the friend guardian's active skills first and then the friend PC's
		/// slot skills.
		/// </summary>
		protected PCData friend_pc;
		protected SkillDataContainer friend_pc_skill_active;
		protected SkillSelectInfo friend_pc_skill_selected;
		protected GuardianInfo friend_guardian;
		protected SkillInfo[] friend_skills;

		protected SkillInfo reserved_friend_skill;

		/// <summary>
		/// Reservation type: -1 none, 1 friend guardian skill, 2 friend PC skill.
		/// </summary>
		protected int reserved_friend_skill_type = -1;

		/// <summary>
		/// True until the first pick of that owner type; that pick starts the other skills of the
		/// same owner cooling.
		/// </summary>
		protected bool first_select_friend_guardian_skill;
		protected bool first_select_friend_pc_skill;
		/// <summary>
		/// Round-robin position, used when there is no friend PC.
		/// </summary>
		protected int last_selected_friend_skill_index;

		/// <summary>
		/// Reserves the friend's next skill unless one is already reserved. With a friend PC it
		/// takes the first skill with the lowest remaining cool turn among those under 100; with a
		/// guardian only it cycles through friend_skills, resetting each picked skill's cooldown.
		/// The pick goes on its icon, the other friend icon shows its cool image, and the type
		/// becomes 1 or 2.
		/// </summary>
		public void AutoSelectNextSkill_Friend()
		{
			if( friend_skills == null || friend_skills.Length <= 0 )
			{
				return;
			}

			// 친구 스킬 예약중
			if (reserved_friend_skill_type != -1 && reserved_friend_skill != null)
			{
				return;
			}

			SkillInfo si = null;

			if( friend_pc != null )
			{
				int min_cumtime = 100;

				foreach( SkillInfo it in friend_skills )
				{
					if (it.GetRemainCoolTurn() < min_cumtime )
					{
						min_cumtime = it.GetRemainCoolTurn();
						si = it;
					}
				}

			}
			else
			{
				// Wraps to the start after the last skill; the first cycle resets with true, later
				// ones with false.
				if( last_selected_friend_skill_index >= friend_skills.Length )
				{
					last_selected_friend_skill_index = 0;
				}

				si = friend_skills[last_selected_friend_skill_index];
				if (first_select_friend_guardian_skill == true)
				{
					si.ResetCoolTime(true);
				}
				else
				{
					si.ResetCoolTime(false);
				}
				last_selected_friend_skill_index ++;
			}

			if( si == null )
			{
				return;
			}

			// The owner's type is compared exactly against the guardian and PC classes.
			if( first_select_friend_guardian_skill == true )
			{
				if ( si.GetOwner().GetType() == typeof(GuardianInfo))
				{
					first_select_friend_guardian_skill = false;
					foreach (SkillInfo it in friend_skills)
					{
						if (it != si)
						{
							if (it.GetOwner().GetType() == typeof(GuardianInfo))
							{
								it.ResetCoolTime(false);
							}
						}
					}
				}
			}
			if( first_select_friend_pc_skill == true )
			{
				if ( si.GetOwner().GetType() == typeof(PCData))
				{
					first_select_friend_pc_skill = false;
					foreach (SkillInfo it in friend_skills)
					{
						if (it != si)
						{
							if (it.GetOwner().GetType() == typeof(PCData))
							{
								it.ResetCoolTime(false);
							}
						}
					}
				}
			}

			if ( si.GetOwner().GetType() == typeof(GuardianInfo) )
			{
				fg_icon.ChangeSkill(si);
				fg_icon.cool_image.gameObject.SetActive(false);
				fpc_icon.cool_image.gameObject.SetActive(true);
				reserved_friend_skill_type = 1;
				reserved_friend_skill = si;
			}
			else if ( si.GetOwner().GetType() == typeof(PCData) )
			{
				fpc_icon.ChangeSkill(si);
				fg_icon.cool_image.gameObject.SetActive(true);
				fpc_icon.cool_image.gameObject.SetActive(false);
				reserved_friend_skill_type = 2;
				reserved_friend_skill = si;
			}
		}

		/// <summary>
		/// Returns the reservation, but a reserved skill still cooling is swapped for the friend
		/// PC's default skill with type 2; without that default the type becomes -1 while skill
		/// keeps the cooling one, so callers must check type.
		/// </summary>
		public void GetReserved_FriendSkill ( out int type, out SkillInfo skill )
		{
			type = reserved_friend_skill_type;
			skill = reserved_friend_skill;
			if ( skill != null )
			{
				if (skill.GetRemainCoolTurn() > 0)
				{
					if (friend_pc != null)
					{
						int[] defaultSkills = SkillConst.GetDefaultSkills();
						int default_skill_id = defaultSkills[friend_pc.GetPCType() - 1];
						SkillInfo si = friend_pc_skill_active.Get(default_skill_id);
						if (si != null)
						{
							skill = si;

							type = 2;
							return;
						}
					}

					type = -1;
				}
			}
		}

		/// <summary>
		/// Clearing only the type is enough: AutoSelectNextSkill_Friend keeps a reservation only
		/// when both type and skill are set.
		/// </summary>
		public void CancelReserve_FriendSkill()
		{
			reserved_friend_skill_type = -1;
			AutoSelectNextSkill_Friend();
		}

		/// <summary>
		/// Passes a turn on all friend skills before restarting the used one's cooldown, so the
		/// fresh cooldown is not shortened in the same call, then reserves the next skill.
		/// </summary>
		public void EndUseReserved_FriendSkill()
		{
			UpdateTurn_FriendSkills();
			if( reserved_friend_skill_type != -1 && reserved_friend_skill != null )
			{
				reserved_friend_skill.ResetCoolTime(false);
			}
			reserved_friend_skill_type = -1;	
			AutoSelectNextSkill_Friend();
		}

		public void UpdateTurn_FriendSkills()
		{
			if( friend_skills == null || friend_skills.Length <= 0 )
			{
				return;
			}

			foreach (SkillInfo it in friend_skills)
			{
				it.PassCoolTurn();
			}
		}

		/// <summary>
		/// First icon whose skill has the given ref id; null when none matches.
		/// </summary>
		public UI_SelectSkill_Icon FindSkillIcon( int skill_ref_id )
		{
			foreach (UI_SelectSkill_Icon it in icons)
			{
				if (it.pc_skill.GetRefId() == skill_ref_id)
				{
					return it;
				}
			}
			return null;
		}

		/// <summary>
		/// The first icon built, which is pc_icons[0] with the default skill when the PC has it.
		/// </summary>
		public UI_SelectSkill_Icon GetUserDefaultSkillIcon()
		{
			return icons[0];
		}
		public void Start_WaitOpponentSelect()
		{
			Coroutine c = StartCoroutine(_ProcessOpponentSelect());
		}

		/// <summary>
		/// After 0.1 s picks the opponent's skill by score or, if none qualifies,
		/// opponent_skills[0], and hands it to FieldControl.
		/// </summary>
		public IEnumerator _ProcessOpponentSelect()
		{
			yield return new WaitForSeconds(0.1f);
			SkillInfo si = null;

            si = AutoSelectActiveSkill_Opponent();
            if (si == null)
            {
                si = opponent_skills[0];
            }

			FieldControl.instance.End_WaitOppoentSelect(si);
		}

		// 사용한 스킬 이외의 스킬들 한턴씩 넘어가는 처리
		public void UpdateOpponentSkillTurn(SkillInfo used_skill)
		{
			foreach (SkillInfo si in opponent_skills)
			{
				if (si == used_skill)
				{
					si.ResetCoolTime(false);
				}
				else
				{
					si.PassCoolTurn();
				}
			}
		}

		/// <summary>
		/// Scores opponent skills from index 1 on, skipping the default at 0, passives and cooling
		/// skills, against the local PC; icon is null and the list index serves as slot_index. The
		/// filtering after the sort matches AutoSelectActiveSkill.
		/// </summary>
		SkillInfo AutoSelectActiveSkill_Opponent()
		{
			List<AutoSelectSkillData> ll = new List<AutoSelectSkillData>();

			for (int i = 1; i < opponent_skills.Length; i++ )
			{
				SkillInfo it = opponent_skills[i];				
				if (it.IsPassive())
					continue;
				if (it.GetRemainCoolTurn() > 0)
				{
					continue;
				}

				AutoSelectSkillData d = null;
				// PVP 나 내 필드에서 사용시
				d = new AutoSelectSkillData(it.GetOwner(), it, FieldControl.instance.GetPC().char_data, null, i);

				ll.Add(d);
			}
			ll.Sort(new CompareActiveSkill());

			if (ll.Count == 0)
			{
				return null;
			}

			// 우선순위를 고려하여 스킬을 선택한다
			if (VersionConfig.IsPatchApplied("renewal_ai_skill") == true)
			{
				foreach(AutoSelectSkillData it in ll)
				{
					// 시리즈보정 극대화 스킬이 반환된 경우는 의미가 없j으므로 빠름
					if( it.priority_attribute >= AutoSelectSkillData.attribute_priority_latest )
					{
						continue;
					}
					return it.skill;
				}
			}
			else
			{
				foreach (AutoSelectSkillData it in ll)
				{
					if (it.heal_skill_wasted == true)
					{
						continue;
					}
					return it.skill;
				}
			}

			return null;
		}

        /// <summary>
        /// Guardian bound to the first icon of each of the three groups, in group order.
        /// </summary>
        public GuardianInfo[] GetPlayedGuardian()
		{
            List<GuardianInfo> gi_list = new List<GuardianInfo>();

			gi_list.Add(g1_icons[0].guardian);
			gi_list.Add(g2_icons[0].guardian);
			gi_list.Add(g3_icons[0].guardian);

			return gi_list.ToArray ();
		}

		protected BattleContext battle_context;
		protected FieldPC player_field_pc;
		protected FieldPC opponent_field_pc;

		/// <summary>
		/// The battle the screen picks skills for; a replay's recorded scene comes with it.
		/// </summary>
		public void SetBattleContext(BattleContext context)
		{
			battle_context = context;
			replayer = context.replay_scene;
		}

		public void SetPlayerPC(FieldPC pc)
		{
			player_field_pc = pc;
		}

		public void SetOpponentPC(FieldPC pc)
		{
			opponent_field_pc = pc;
		}

		/// <summary>
		/// The friend attacked with this skill: it is the one reserved, so it cools down once the
		/// attack ends (EndUseReserved_FriendSkill).
		/// </summary>
		public void UpdateFriendSkillTurn(SkillInfo used_skill)
		{
			// A null skill, missing friend skills or a skill not in friend_skills leaves the
			// reservation as it was.
			if (used_skill == null || friend_skills == null || System.Array.IndexOf(friend_skills, used_skill) < 0)
			{
				return;
			}
			reserved_friend_skill = used_skill;
		}
	}
}
