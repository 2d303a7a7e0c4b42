/*
 * Fills a guardian detail panel and handles touches on it. One of three entry points picks the
 * guardian: Setup from the target slot, Setup from an expedition slot that may hold a friend's
 * guardian, or SetupForCreateChar. The guardian then goes to GuardianCommonInfo for cost, level,
 * type, stars, stats and the over-power slot, and to GuardianSkills for the three skill slots and
 * their evolution previews. Update reacts to touches: pressing the info collider, the over-power
 * slot or a skill slot opens the matching help or tooltip, and releasing the touch closes all of
 * them. The evolve, enchant and growth buttons are refreshed from the shared UI_GuardianBoxV2
 * instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TelteLor;
using TelteLor.Scene;
using TelteLor.Patch;
using TelteLor.UI;
using GarriNex.SB.RefGameTables;
using GarriNex.SB.ShareData;
using GarriNex.SandBox;
using GarriNex.SNS;

using Guardian = A.Guardian;
using GuardianSkillActive = A.Skill;

namespace GarriNex.MainUI
{
    public class UI_Guardian_Desc_Guardian : UI_Guardian_DescBase
    {
        public GuardianCommonInfo common_info;
        public GuardianSkills skill_info;

        public UI_GuardianBoxV2.StateButton btn_enchant;
        public UI_GuardianBoxV2.StateButton btn_evolve;
        public UI_GuardianBoxV2.StateButton btn_growth;
        public UI_GuardianBoxV2.StateButton btn_guardian_return;
        public UI_GuardianBoxV2.StateButton btn_select_matrial;

        /// <summary>
        /// Only SetupForCreateChar sets this, and only to true, so once set it stays on for this
        /// instance; while it is on, tapping a skill slot in Update also starts a skill preview.
        /// </summary>
        private bool desc_for_create_pc=false;

        public PictureControl friend_pic;
        public MeshSprite friend_pic_renderer;
        public TextLabel friend_desc;

        /// <summary>
        /// The guardian currently shown. It comes from the target slot, the expedition slot (its
        /// own guardian first, then the friend's) or character creation, and is later read by
        /// RefreshButtonState, the help panel and skill previews.
        /// </summary>
        Guardian desc_guardian;

        [System.Serializable]
        public class OpInfoSlot
        {
            /// <summary>
            /// Candidate record, the sprite that shows it and the collider that Update tests
            /// touches against.
            /// </summary>
            public RefGuardianOverPowerCandidate.RefGuardianOverPowerCandidate_Record ref_candidate;
            public MeshSprite ms_op_slot;
            public Collider col_op_slot;

            /// <summary>
            /// A null record is stored and hides the slot's sprite object; any other record shows
            /// it.
            /// </summary>
            public void Setup(RefGuardianOverPowerCandidate.RefGuardianOverPowerCandidate_Record record)
            {
                this.ref_candidate = record;
                if(this.ref_candidate == null)
                {
                    this.ms_op_slot.gameObject.SetActive(false);
                    return;
                }

                this.ms_op_slot.gameObject.SetActive(true);                
            }

            /// <summary>
            /// Builds tooltip text from the candidate's over-power stat id, so ref_candidate must
            /// be set. A non-empty list gets a localized header and a blank line inserted at its
            /// front. An empty list is returned unchanged, which lets Update skip opening the
            /// tooltip.
            /// </summary>
            public List<TextLabel.TextBlock> GetOpStat()
            {
                var text_list = UI_OpGuardian.GetOpGuardianOptions(ref_candidate.over_power_stat_ref_id, true);
                if(text_list.Count > 0)
                {
                    TextLabel.TextBlock[] tag = TextLabel.MakeTextBlocks(string.Format("^F{0}\n\n", MultiLangTable.GetString("OPGUARDIAN_OPTIONS")), false);
                    text_list.InsertRange(0, tag);
                }

                return text_list;
            }
        }

        [System.Serializable]
        public class GuardianCommonInfo
        {
            public TextLabel txt_val_cost;
            public TextLabel txt_level;
            public TextLabel txt_enchant;
            public SpriteGauge exp_gauge;
            public TextLabel txt_type;
            public MeshSprite ms_type;
            public MeshSprite ms_star;
            public TextLabel txt_base_attack;
            public TextLabel txt_enchant_attack;
            public TextLabel txt_base_shield;
            public TextLabel txt_enchant_shield;
            public TextLabel txt_critical_rate;
            public TextLabel txt_critical_damage;
            public UI_CommonTooltip op_tooltip;

            public OpInfoSlot[] op_info_slots;

            /// <summary>
            /// Preview built from the reference table alone, with no owned guardian. An unknown id
            /// leaves every widget untouched; otherwise the level always reads 1 of 20, the gauge
            /// is empty and the enchant label is hidden.
            /// </summary>
            public void Setup(int ref_guardian_id)
            {
                RefGuardian.RefGuardian_Record ref_info = RefGuardian.GetGuardian(ref_guardian_id);
                if(ref_info == null)
                    return;

                txt_val_cost.SetText(ref_info.cost.ToString());
                exp_gauge.SetGauge(0f);
                txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_LEVEL", 1, 20));
                txt_enchant.gameObject.SetActive(false);
                txt_type.SetText(Guardian.GetGuardiantypeString((int)ref_info.guardian_type));
                // Type 0 has no icon, so the type sprite is hidden; any other type loads its icon
                // texture.
                if((int)ref_info.guardian_type == 0)
                {
                    ms_type.gameObject.SetActive(false);
                }
                else
                {
                    ms_type.gameObject.SetActive(true);
                    ms_type.SetTexture(Guardian.GetGuardianTypeIcon((int)ref_info.guardian_type), AssetType.Texture);
                }

                //op info
                if(op_info_slots.Length > 0)
                {
                    // Only the first over-power slot is used. It shows the context's candidate
                    // only when the "over_power" patch is applied and the context reports this
                    // evolution group as over-power; in every other case it is hidden.
                    if(VersionConfig.IsPatchApplied("over_power"))
                    {
                        OverPowerGuardianContext op_context = OpGuardianContext;
                        if (op_context.IsOverPower((int)ref_info.evolution_group) == true)
                        {
                            op_info_slots[0].Setup(op_context.RefOpCandidate);
                        }
                        else
                        {
                            op_info_slots[0].Setup(null);
                        }
                    }
                    else
                    {
                        op_info_slots[0].Setup(null);
                    }
                }

                // The grade is passed as the star sprite's repeat count.
                ms_star.SetRepeatCount((int)ref_info.grade);
            }

            /// <summary>
            /// Fills the panel from an owned guardian; a null guardian or a null max level leaves
            /// everything untouched. It also switches the sell and return buttons on the shared
            /// UI_GuardianBoxV2 instance, so that instance must exist.
            /// </summary>
            public void Setup(Guardian g)
            {
                if(g == null)
                    return;
                if(g.GetMaxLevel() == null)
                    return;

                if(txt_val_cost != null)
                    txt_val_cost.SetText(g.GetCost().ToString());

                // At max level the gauge is full and a max-level text replaces the level/max pair.
                // Otherwise the gauge shows the exp rate and the text shows both numbers, e.g.
                // level 12 of 30.
                if (g.GetMaxLevel() == g.GetLevel())
                {
                    exp_gauge.SetGauge(1f);
                    txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", g.GetLevel()));
                }
                else
                {
                    exp_gauge.SetGauge(g.GetExpRate());                    
                    txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_LEVEL", g.GetLevel(), g.GetMaxLevel()));
                }
                txt_enchant.gameObject.SetActive(false);
                txt_type.SetText(Guardian.GetGuardiantypeString(g.GetGuardianType()));

                if(g.GetGuardianType() == 0)
                {
                    ms_type.gameObject.SetActive(false);
                }
                else
                {
                    ms_type.gameObject.SetActive(true);
                    ms_type.SetTexture(Guardian.GetGuardianTypeIcon(g.GetGuardianType()), AssetType.Texture);
                }                
                ms_star.SetRepeatCount(g.GetGrade());

                // Type-0 guardians get the sell button and all others the return button, so
                // exactly one of the two is active afterwards.
                if(g.GetGuardianType() == 0)
                {
                    UI_GuardianBoxV2.instance.btn_guardian_sell.gameObject.SetActive(true);
                    UI_GuardianBoxV2.instance.btn_guardian_return.gameObject.SetActive(false);
                }
                else
                {
                    UI_GuardianBoxV2.instance.btn_guardian_sell.gameObject.SetActive(false);
                    UI_GuardianBoxV2.instance.btn_guardian_return.gameObject.SetActive(true);
                }

                SetupBaseParam(g);

                //op info
                if(op_info_slots != null)
                {
                    if(op_info_slots.Length > 0)
                    {
                        // Same over-power rule as the id overload: first slot only, shown when the
                        // patch is applied and the evolution group is over-power, hidden
                        // otherwise.
                        if (VersionConfig.IsPatchApplied("over_power"))
                        {
                            OverPowerGuardianContext op_context = OpGuardianContext;
                            if (op_context.IsOverPower(g.GetEvolutionGroup())== true)
                            {
                                op_info_slots[0].Setup(op_context.RefOpCandidate);
                            }
                            else
                            {
                                op_info_slots[0].Setup(null);
                            }
                        }
                        else
                        {
                            op_info_slots[0].Setup(null);
                        }
                    }
                }
            }

            /// <summary>
            /// Attack and shield use N0, so they are rounded to whole numbers with group
            /// separators. Critical rate and damage use two decimals plus a percent sign, e.g. 12.5
            /// becomes "12.50%". The over-power tooltip is closed if one is assigned.
            /// </summary>
            void SetupBaseParam(Guardian g)
            {
                txt_base_attack.SetText(g.GetBaseAttack().ToString("N0"));
                txt_enchant_attack.SetText(g.GetEnchantAttack().ToString("N0"));

                txt_base_shield.SetText(g.GetBaseShield().ToString("N0"));
                txt_enchant_shield.SetText(g.GetEnchantShield().ToString("N0"));

                txt_critical_rate.SetText(string.Format("{0}%", g.GetCriticalRate().ToString("F2")));
                txt_critical_damage.SetText(string.Format("{0}%", g.GetCriticalDamage().ToString("F2")));

                if(this.op_tooltip != null)
                {
                    op_tooltip.SetActive(false);
                }
            }
        }

        [System.Serializable]
        public class GuardianSkills
        {
            /// <summary>
            /// Indexed by the number of visible slots minus one, so it needs one pose for each
            /// possible count.
            /// </summary>
            public Vector3[] skill_poses;
            public Vector3 select_offset;

            public MeshSprite ms_leader_Skill;
            public MeshSprite ms_selected;
            public Transform root_skill_slot;
            public UI_Equip_Guardian_Skill[] skill_slots;

            public Transform root_tooltip;
            public TextLabel txt_skill_name;
            public TextLabel txt_skill_cool;
            public TextLabel txt_skill_desc;

            /// <summary>
            /// Linear search that returns the first slot whose collider matches, or null when the
            /// touch hit none. Update uses this to tell skill taps from other taps.
            /// </summary>
            public UI_Equip_Guardian_Skill FindSlot(Collider col)
            {
                foreach(UI_Equip_Guardian_Skill es in this.skill_slots)
                {
                    if(es.col == col)
                    {
                        return es;
                    }
                }

                return null;
            }

            /// <summary>
            /// Moves the selection sprite under the tapped slot at select_offset, then fills the
            /// tooltip in one of three ways. A current skill shows its own name, cooldown and text,
            /// plus a green note naming the upgrading grade when a next skill exists. A slot with
            /// only a next skill shows that skill with a red note naming the evolution grade
            /// needed. A slot with neither hides the tooltip and the selection again.
            /// </summary>
            public void SetupSkillTooltip(UI_Equip_Guardian_Skill skillslot)
            {
                GuardianSkillActive ga = skillslot.GetSkillActive();
                GuardianSkillActive ngs = skillslot.GetNextSkillActive();

                //position setting
                this.ms_selected.transform.parent = skillslot.transform;
                this.ms_selected.transform.localPosition = this.select_offset;

                if (ga != null)
                {
                    this.txt_skill_name.SetText(ga.GetName());
                    // Passive skills show a passive label instead of a cooldown in turns.
                    if(ga.IsPassive() == true)
                        this.txt_skill_cool.SetText(MultiLangTable.GetString("INVENTORY_ITEM_INFO_SKILL_PASSIVE"));
                    else
                        this.txt_skill_cool.SetText(MultiLangTable.GetString("INVENTORY_ITEM_INFO_COOLTURN", ga.GetCoolTurn().ToString()));

                    TextLabel.TextBlock[] texblocks = ga.GetDescTextBlocks();

                    if (ngs != null)
                    {
                        string addtitle = string.Format("\n{0}", MultiLangTable.GetString("CAN_UPGRADE_SKILL_IN_GRADE", skillslot.GetNextOpenGrade()));

                        texblocks = TextLabel.AddTail(texblocks, addtitle, new Color(76 / 255f, 161 / 255f, 0f));
                    }

                    this.txt_skill_desc.SetTextBlocks(texblocks);

                    return;
                }

                if(ngs != null)
                {
                    this.txt_skill_name.SetText(ngs.GetName());

                    if (ngs.IsPassive() == true)
                        this.txt_skill_cool.SetText(MultiLangTable.GetString("INVENTORY_ITEM_INFO_SKILL_PASSIVE"));
                    else
                        this.txt_skill_cool.SetText(MultiLangTable.GetString("INVENTORY_ITEM_INFO_COOLTURN", ngs.GetCoolTurn().ToString()));

                    // Unlike the current-skill case, this text is built from the game text table
                    // using the next skill's ref id, level and description parameters.
                    TextLabel.TextBlock[] texblocks = RefGameText.GetDesc_TextBlock(ngs.GetRefId(),ngs.GetLevel(),"^E","^F",ngs.GetDescParams());
                    string addtitle = string.Format("\n{0}", MultiLangTable.GetString("NEED_EVOLUTION_SKILL", skillslot.GetNextOpenGrade()));
                    texblocks = TextLabel.AddTail(texblocks, addtitle, Color.red);
                    this.txt_skill_desc.SetTextBlocks(texblocks);
                    
                    return;
                }

                this.root_tooltip.gameObject.SetActive(false);
                this.ms_selected.gameObject.SetActive(false);
            }

            /// <summary>
            /// Piece-type guardians (by apply_skill_type on the reference record) only list the
            /// skills they have; all other types also preview skills that later grades bring. A
            /// reference record must exist for g's ref id.
            /// </summary>
            public void Setup(Guardian g)
            {
                RefGuardian.RefGuardian_Record ref_guardian = RefGuardian.GetGuardian(g.GetRefId());
                switch((ApplySkillType)ref_guardian.apply_skill_type)
                {
                    case ApplySkillType.APPLYSKILL_TYPE_PIECE:
                        this.InitSkillOnly(g);
                        break;
                    default:
                        this.InitSkillWithEvolve(g);
                        break;
                }
            }

            public class EvolveSkill
            {
                /// <summary>
                /// Grade of this evolution step; skill_ref[k] holds that grade's skill id for slot
                /// k+1.
                /// </summary>
                public int grade;
                public int[] skill_ref = new int[3];
            }

            /// <summary>
            /// Keyed by grade. BuildEvolvSkill rebuilds it before each InitSkillWithEvolve, and
            /// GetGuardianNext reads it.
            /// </summary>
            Dictionary<int, EvolveSkill> evolvable_akills = new Dictionary<int, EvolveSkill>();

            /// <summary>
            /// slotid is 1-based. Returns the first grade found in the map whose skill id in that
            /// slot differs from cur_skillid, together with a new level-1 skill built from that id.
            /// An empty slot passes 0, so any grade with a nonzero id there matches. Example: slot
            /// 2 holds id 100, grade 4 also has 100 and grade 5 has 200; grade 4 is skipped and the
            /// result is grade 5 with skill 200. With no match it returns false, null and 0.
            /// </summary>
            bool GetGuardianNext(Guardian g, int slotid, long cur_skillid, out GuardianSkillActive next_skill, out int grade)
            {
                foreach(EvolveSkill eq in evolvable_akills.Values)
                {
                    if(eq.skill_ref[slotid - 1] != cur_skillid)
                    {
                        grade = eq.grade;
                        next_skill = new GuardianSkillActive(g);
                        next_skill.Init(eq.skill_ref[slotid - 1], 1);
                        return true;
                    }
                }

                next_skill = null;
                grade = 0;
                return false;
            }

            /// <summary>
            /// Walks the evolution group upward from the next grade and stores each grade's three
            /// skill ids. It stops at the first grade with no record, so a gap ends the walk: a
            /// grade-3 guardian whose group has records for 4 and 5 yields entries 4 and 5.
            /// Clearing first keeps Add from meeting a duplicate key.
            /// </summary>
            public void BuildEvolvSkill(Guardian g)
            {
                evolvable_akills.Clear();
                int next_level = g.GetGrade() + 1;
	            while(true)
                {
                    RefGuardian.RefGuardian_Record ref_guardian = RefGuardian.GetInstance().GetGuardianByEvolutionGroup(g.GetEvolutionGroup(), next_level);
                    if (ref_guardian == null) break;

                    EvolveSkill ne = new EvolveSkill();
                    ne.grade = next_level;
                    ne.skill_ref[0] = (int)ref_guardian.skill_ref_1;
                    ne.skill_ref[1] = (int)ref_guardian.skill_ref_2;
                    ne.skill_ref[2] = (int)ref_guardian.skill_ref_3;
                    evolvable_akills.Add(next_level, ne);
		            next_level++;
	            }
            }

            /// <summary>
            /// Maps skill slots 1 to 3 onto skill_slots[0..2], so at least three slot entries are
            /// needed. A slot is shown if the guardian has a skill there or a later grade changes
            /// it. child_count counts the shown slots to pick the layout pose.
            /// </summary>
            public void InitSkillWithEvolve(Guardian g)
            {
                BuildEvolvSkill(g);

                int i;
                int child_count = 0;
                for(i = 1; i < 4; i++)
                {
                    GuardianSkillActive next_skill = null;

                    GuardianSkillActive cur_skill = g.GetSkillBySlot(i);
                    long cur_skillid = 0;
                    bool show_node = false;
                    if(cur_skill != null)
                    {
                        cur_skillid = cur_skill.GetRefId();
                        this.skill_slots[i-1].Setup(cur_skill);
                        // Clears any next-skill preview left from earlier use; GetGuardianNext
                        // below may set a new one.
                        this.skill_slots[i-1].SetupNext(null,0);
                        show_node = true;
                    }
                    else
                    {
                        this.skill_slots[i-1].MakeEmpty();
                    }

                    int grade;
                    if (GetGuardianNext(g, i, cur_skillid, out next_skill, out grade) == true)
                    {
                        this.skill_slots[i - 1].SetupNext(next_skill, grade);
                        show_node = true;
                    }

                    this.skill_slots[i - 1].gameObject.SetActive(show_node);
                    if(show_node == true)
                        child_count++;

                    // The leader marker follows the visibility of slot 1.
                    if(i == 1)
                        this.ms_leader_Skill.gameObject.SetActive(show_node);                  
                }

                // With two shown slots, for example, pose [1] is used and every skill_slots entry
                // from index 2 on is switched off. With none shown the root keeps its position and
                // all slots are switched off.
                if(child_count > 0)
                    this.root_skill_slot.localPosition = this.skill_poses[child_count - 1];
                for(  ;child_count < this.skill_slots.Length ; child_count ++)
                {
                    this.skill_slots[child_count].gameObject.SetActive(false);
                }
            }

            /// <summary>
            /// Packs only the skills the guardian has into consecutive slots, closing any gap:
            /// skills in slots 1 and 3 fill skill_slots[0] and [1], use pose [1] and hide the rest.
            /// No evolution preview is set.
            /// </summary>
            public void InitSkillOnly(Guardian g)
            {
                GuardianSkillActive tact;
                int bind_idx;
                int i;

                bind_idx = 0;

                for(i = 1; i < 4; i++)
                {
                    tact = g.GetSkillBySlot(i);
                    if(tact != null) {
                        this.skill_slots[bind_idx].gameObject.SetActive(true);

                        this.skill_slots[bind_idx].Setup(tact);
                        this.skill_slots[bind_idx].SetupNext(null, 0);

                        if(i == 1)
                            this.ms_leader_Skill.gameObject.SetActive(true);

                        bind_idx++;
                    }

                }

                if(bind_idx != 0)
                {
                    this.root_skill_slot.localPosition = this.skill_poses[bind_idx - 1];
                    for(; bind_idx < this.skill_slots.Length; bind_idx ++)
                    {
                        this.skill_slots[bind_idx].gameObject.SetActive(false);
                    }                    
                }
                else
                {
                    // With no skills at all, one empty slot with no icon stays visible at the
                    // first pose, the leader marker is hidden and all other slots are switched
                    // off.
                    this.skill_slots[0].gameObject.SetActive(true);
                    this.skill_slots[0].MakeEmpty();
                    this.skill_slots[0].skill_icon.SetTexture(null);

                    this.ms_leader_Skill.gameObject.SetActive(false);
                    bind_idx = 1;

                    
                    this.root_skill_slot.localPosition = this.skill_poses[bind_idx - 1];
                    for(; bind_idx < this.skill_slots.Length; bind_idx ++)
                    {
                        this.skill_slots[bind_idx].gameObject.SetActive(false);
                    }                    
                }


            }


            /// <summary>
            /// Returns the first slot in array order that has no current skill but does have a next
            /// skill, or null if there is none.
            /// </summary>
            public UI_Equip_Guardian_Skill FirstGetLockedSlot()
            {
                foreach (UI_Equip_Guardian_Skill eq in this.skill_slots)
                {
                    if (eq.GetSkillActive() != null)
                        continue;

                    if (eq.GetNextSkillActive() != null)
                        return eq;
                }

                return null;
            }
        }


        public Collider guardian_info_col;
        public UI_Guardian_Info_Help guardian_help;

        /// <summary>
        /// Does nothing in the material menu or when no guardian is shown. The evolve and enchant
        /// trigger states come from UI_GuardianBoxV2's checks for this guardian.
        /// </summary>
        public override void RefreshButtonState()
        {
            if (IsMaterialMenu == true)
                return;

            var fi = desc_guardian;
            if(fi == null)
                return;

            btn_evolve.SetActiveTrigger(UI_GuardianBoxV2.instance.IsGuardianEvolveTriggered(fi));
            btn_enchant.SetActiveTrigger(UI_GuardianBoxV2.instance.IsGuardianEnchantTriggered(fi));
            
            if(btn_growth.btn != null)
            {
                // The growth button doubles as the exceed button. Growable or exceed-blocked
                // guardians get the growth label and growth trigger; all others get the exceed
                // label and exceed trigger.
                if(Guardian.IsGrowable(fi) == true || Guardian.IsExceedBlocked(fi))
                {
                    btn_growth.text = MultiLangTable.GetString("BTN_GUARDIAN_GROWTH");
                    btn_growth.SetActiveTrigger(UI_GuardianBoxV2.instance.IsGuardianGrowthTriggered(fi));
                }
                else
                {
                    btn_growth.text = MultiLangTable.GetString("GUARDIAN_EXCEED_BTN");
                    btn_growth.SetActiveTrigger(UI_GuardianBoxV2.instance.IsGuardianExceedTriggered(fi));
                }                
            }
            
        }

        /// <summary>
        /// Uses the slot's own guardian and falls back to its friend's guardian. Name, stat and
        /// skill widgets update only when one exists, but material selection, tooltip hiding,
        /// friend info and board size run either way.
        /// </summary>
        public void Setup(UI_Expedition_GuardianSlot item)
        {
            desc_guardian = item.guardian;
            if(desc_guardian == null)
                desc_guardian = item.friends;

            if(desc_guardian != null)
            {
                txt_name.SetText(desc_guardian.GetName());

                this.common_info.Setup(desc_guardian);
                this.skill_info.Setup(desc_guardian);
            }

            // Material selection is enabled only in the Common and Maintenance slot states.
            this.btn_select_matrial.btn_enable = item.State == UI_Expedition_GuardianSlot.SlotState.Common
                                                    || item.State == UI_Expedition_GuardianSlot.SlotState.Maintenance;

            this.skill_info.root_tooltip.gameObject.SetActive(false);
            this.skill_info.ms_selected.gameObject.SetActive(false);

            if (item.friends != null)
            {
                // The friend table row is fetched here, but it is read only when no app friend
                // matches.
                FriendUserInfo ti = FriendUserTable.instance.GetTableData(item.friends.GetSvrRefID());

                this.friend_pic_renderer.gameObject.SetActive(true);
                this.friend_desc.gameObject.SetActive(true);

                // The SNS lookup key joins the server ref id and server table id with a colon,
                // e.g. 7 and 2 give "7:2".
                string key = string.Format("{0}:{1}", item.friends.GetSvrRefID(), item.friends.GetSvrTableID());
                var snsfriend = SNSFriends.GetAppFriend(key);
                string nickname = string.Empty;
                if (snsfriend != null)
                {
                    this.friend_pic.Setup(snsfriend.GetProfileImageUrl(), snsfriend.GetProfileImageFilePath(), 0.5f);
                    nickname = snsfriend.GetNickname();
                }
                else
                {
                    this.friend_pic_renderer.SetTexture(UI_Expedition_Select.instance.tx_default_sns_pic);
                    nickname = ti.GetNickname();
                }

                // An empty nickname leaves friend_desc's earlier text in place while the label
                // stays visible.
                if (!string.IsNullOrEmpty(nickname))
                {
                    this.friend_desc.SetText(MultiLangTable.GetString("FRIEND_GUARDIAN_OWNER_DESC", nickname));
                }
            }
            else
            {
                this.friend_pic_renderer.gameObject.SetActive(false);
                this.friend_desc.gameObject.SetActive(false);
            }

            RefreshBoardSize();
        }

        /// <summary>
        /// Character-creation entry point: g must not be null and material selection is always
        /// enabled. Setting desc_for_create_pc makes later skill taps in Update start a preview.
        /// </summary>
        public void SetupForCreateChar(Guardian g)
        {
            desc_guardian = g;
            desc_for_create_pc = true;

           
            txt_name.SetText(desc_guardian.GetName());

            this.common_info.Setup(desc_guardian);
            this.skill_info.Setup(desc_guardian);

            this.btn_select_matrial.btn_enable = true;

            this.skill_info.root_tooltip.gameObject.SetActive(false);
            this.skill_info.ms_selected.gameObject.SetActive(false);

            RefreshBoardSize();
        }

        /// <summary>
        /// Default entry point, reading the guardian from desc_target_slot after hiding the friend
        /// widgets. The material button follows the slot's usability only in the material menu.
        /// </summary>
        public override void Setup()
        {
            if(this.friend_pic_renderer != null)
            {
                this.friend_pic_renderer.gameObject.SetActive(false);                
            }
            if(this.friend_desc != null)
            {
                this.friend_desc.gameObject.SetActive(false);
            }

            desc_guardian = desc_target_slot.GetGuardian();
            if(desc_guardian != null)
            {
                txt_name.SetText(desc_guardian.GetName());

                this.common_info.Setup(desc_guardian);
                this.skill_info.Setup(desc_guardian);
                if(IsMaterialMenu == true)
                {
                    this.btn_select_matrial.btn_enable = desc_target_slot.IsUseable;                    
                }
            
                RefreshButtonState();
            }

            
            this.skill_info.root_tooltip.gameObject.SetActive(false);
            this.skill_info.ms_selected.gameObject.SetActive(false);

            // Runs after common_info.Setup and sets the first over-power slot again from the
            // context alone. This check does not consult the "over_power" patch flag, and the slot
            // is hidden when there is no guardian.
            if(this.common_info.op_info_slots.Length > 0)
            {
                OverPowerGuardianContext op_context = OpGuardianContext;
                if(desc_guardian != null && op_context.IsOverPower(desc_guardian.GetEvolutionGroup()) == true)
                {
                    this.common_info.op_info_slots[0].Setup(op_context.RefOpCandidate);
                }
                else
                {
                    this.common_info.op_info_slots[0].Setup(null);
                }
            }
        }

        public static OverPowerGuardianContext OpGuardianContext 
        {
            get 
            { 
                // Fetched from the game context on every access.
                return GarrinexGameContext.GetInstance().GetSBContexts().GetOpGuardianContext();
            }
        }


        public override void Update()
        {
            base.Update();

				// Input is ignored unless the enchant button's input layer is InputModule's
				// current layer; a null enchant button skips this check.
				if (btn_enchant.btn != null && btn_enchant.btn.input_layer != InputModule.layer)
					return;
            
            Collider col;
            TouchData td;

            // On touch down the checks run in priority order. The info collider opens the help
            // panel; next, the first over-power slot opens its tooltip when it has stat text;
            // otherwise a hit skill slot opens the skill tooltip.
            td = InputModule.SingleTouchDown();
            if(td != null)
            {
                col = InputModule.HitCollider(td.pos);
                
                if(this.guardian_info_col != null && this.guardian_info_col == col)
                {
                    this.guardian_help.Show(desc_guardian);
                }
                else if(this.common_info.op_info_slots.Length > 0 && this.common_info.op_tooltip != null
                        && this.common_info.op_info_slots[0].col_op_slot == col)
                {
                    List<TextLabel.TextBlock> opstat_text_block = this.common_info.op_info_slots[0].GetOpStat();
                    if(opstat_text_block.Count > 0)                        
                    {
                        this.common_info.op_tooltip.SetActive(true);
                        this.common_info.op_tooltip.Setup(opstat_text_block.ToArray());
                    }
                }
                else
                {
                    UI_Equip_Guardian_Skill us = this.skill_info.FindSlot(col);
                    if(us != null)
                    {
                        // The tooltip and selection are switched on before SetupSkillTooltip,
                        // which switches them off again for a slot with neither a current nor a
                        // next skill.
                        this.skill_info.root_tooltip.gameObject.SetActive(true);
                        this.skill_info.ms_selected.gameObject.SetActive(true);
                        this.skill_info.SetupSkillTooltip(us);
                        if(this.desc_for_create_pc)
                        {
                            // The preview plays the tapped slot's current skill, else its next
                            // skill, else -1 as the skill id.
                            int gid = desc_guardian.GetRefId();
                            int skillid = -1;

                            //at first, remains top-skill. but..later.. 
                            if(us.GetSkillActive() != null)
                            {
                                skillid = us.GetSkillActive().GetRefId();
                            }
                            else if(us.GetNextSkillActive() != null)
                            {
                                skillid = us.GetNextSkillActive().GetRefId();
                            }
                            Coroutine ci = SceneLoader.GetInstance().StartPreview(GarrinexGameContext.GetInstance().GetSBContexts(), GuardianPreview.PlaySkill(gid, skillid));

                        }
                    }
                }
            }

            // Any touch release closes the over-power tooltip, the skill tooltip and the help
            // panel, so each stays open only while the touch is held.
            td = InputModule.SingleTouchUp();
            if(td != null)
            {
                if(this.common_info.op_tooltip != null)
                    this.common_info.op_tooltip.SetActive(false);
                if(this.skill_info.root_tooltip.gameObject.activeSelf == true)
                {
                    this.skill_info.root_tooltip.gameObject.SetActive(false);
                    this.skill_info.ms_selected.gameObject.SetActive(false);
                }

                if(this.guardian_help.gameObject.activeSelf == true)
                {
                    this.guardian_help.Hide();
                }
            }
        }


    }
}
