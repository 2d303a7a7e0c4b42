/*
 * Runs one slot in a horizontal deck-selection list. The slot shows a guardian, an active skill,
 * or nothing. Callers reset a slot with Init, then fill it with one of the two Setup overloads.
 * ShowAndHideSetup picks the visible widgets and clears the reference to the other kind of
 * content, so the slot holds at most one of them. The reg_state property then restyles the same
 * widgets: grey shaders when empty or locked, normal shaders and register markers otherwise.
 * SetLockContain can limit a slot to one content kind, which makes the other Setup overload do
 * nothing.
 */
using TelteLor.Scene;
using TelteLor.UI;
using GarriNex.MainUI;
using System.Text;
using UnityEngine;
using ActiveSkillClass = A.Skill;
using Guardian = A.Guardian;
using PlayerCharacter = A.PlayerCharacter;
using GuardianLockManager = GarriNex.SandBox.GuardianRestriction;
using WorldEntrance = GameData;

namespace GarriNex.MainUI
{
    public class UI_SelectDeck_Item : ScrollBoardItemH
    {
        /// <summary>
        /// Kind of content in the slot. As contain_type, non means empty. As contain_lock_type, non
        /// means no restriction.
        /// </summary>
        public enum ContainType
        {
            invalid,
            non,
            guardian,
            skill,
        }

        /// <summary>
        /// Decides how the slot is drawn. Only non and locked grey it out. Every other value,
        /// despawned included, uses the basic shaders.
        /// </summary>
        public enum RegState
        {
            unavailable, // 등록불가능
            registered, // 등록
            reselect, // 다시선택
            overlapped, // 중첩
            locked, // 락
            non,
            despawned,
        }

        public MeshSprite board;
        public MeshSprite icon;
        public MeshSprite glass;
        public MeshSprite register;
        public MeshSprite register2;
        public MeshSprite guardian_type;
        public MeshSprite guardian_class_type;
        public MeshSprite star;
        public TextLabel txt_enchant;
        public TextLabel txt_level;
        public MeshSprite ms_lock;
        public TextLabel txt_name;
        public TextLabel txt_cost;

        private ActiveSkillClass _skill = null;
        private Guardian _guardian = null;
        private PlayerCharacter _friend_pc;
        /// <summary>
        /// Starts at despawned so that the assignment of non in the first Init is a real change and
        /// applies the grey styling.
        /// </summary>
        private RegState _reg_state = RegState.despawned;
        /// <summary>
        /// Kept across Init calls. Init(null) reuses the last texture given, so Setup(null)
        /// restores the same empty board.
        /// </summary>
        private Texture default_board_tex = null;

        public RegState reg_state
        {
            get { return _reg_state; }
            set
            {
                // Assigning the current value returns early. Shaders and markers are applied only
                // on a change, so assigning the same state again cannot refresh the styling.
                if (_reg_state == value)
                    return;

                _reg_state = value;
                switch (_reg_state)
                {
                    // Empty slot: both register markers are hidden, and the icon, level text,
                    // type, star and board are greyed out.
                    case RegState.non:
                        {
                            if (register != null)
                                register.gameObject.SetActive(false);

                            if (register2 != null)
                                register2.gameObject.SetActive(false);

                            icon.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                            txt_level.SetColor(Color.gray);
                            guardian_type.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                            star.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                            board.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                        }
                        break;
                    // Same grey look as non. Setup(Guardian) sets this state after it has filled
                    // in the guardian's data, so that data stays visible under the lock icon.
                    case RegState.locked:
                        {
                            if (register != null)
                                register.gameObject.SetActive(false);

                            if (register2 != null)
                                register2.gameObject.SetActive(false);

                            icon.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                            txt_level.SetColor(Color.gray);
                            guardian_type.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                            star.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                            board.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                        }
                        break;
                    default:
                        {
                            icon.SetShader(Shader.Find("DSCommon/UI/Basic"));

                            // Level colour matches Setup(Guardian). For example, a guardian at
                            // level 30 with max_lv 30 gets max_level_color, one at level 12 gets
                            // level_color. Skill and empty slots fall back to white.
                            if (guardian != null)
                            {
                                if (guardian.level == guardian.max_lv)
                                {
                                    txt_level.SetColor(UI_Guardian_Item.max_level_color);
                                }
                                else
                                {
                                    txt_level.SetColor(UI_Guardian_Item.level_color);
                                }
                            }
                            else
                                txt_level.SetColor(Color.white);

                            guardian_type.SetShader(Shader.Find("DSCommon/UI/Basic"));
                            star.SetShader(Shader.Find("DSCommon/UI/Basic"));
                            board.SetShader(Shader.Find("DSCommon/UI/Basic"));

                            // Markers show only for registered and reselect. The unavailable,
                            // overlapped and despawned states keep the normal shaders but hide the
                            // markers.
                            if (register != null)
                                register.gameObject.SetActive(_reg_state == RegState.registered || _reg_state == RegState.reselect);

                            if (register2 != null)
                                register2.gameObject.SetActive(_reg_state == RegState.registered || _reg_state == RegState.reselect);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the slot to the pool. It reactivates the GameObject, moves to despawned (normal
        /// shaders, no markers) and discards the icon texture. Because despawned differs from non,
        /// the next Init applies the grey restyling again.
        /// </summary>
        public void OnPool_Despawn()
        {
            gameObject.SetActive(true);
            reg_state = RegState.despawned;
            icon.DiscardTexture();
        }

        public ActiveSkillClass skill { get { return _skill; } }
        public Guardian guardian { get { return _guardian; } }
        public PlayerCharacter friend_pc { get { return _friend_pc; } }
        /// <summary>
        /// contain_type is what the slot shows now. contain_lock_type, set through SetLockContain,
        /// limits which Setup overload may fill the slot.
        /// </summary>
        public ContainType contain_type = ContainType.non;
        public ContainType contain_lock_type = ContainType.non;
        /// <summary>
        /// When true, Setup(Guardian) checks whether the guardian's evolution group is over-power
        /// and swaps the board art if so.
        /// </summary>
        public bool use_op_state;
        /// <summary>
        /// When true, locked guardians get no lock icon and do not move to the locked state.
        /// </summary>
        public bool can_select_locked;

        public void Awake()
        {
            _friend_pc = null;
        }

        /// <summary>
        /// Records the content kind and toggles widgets. The guardian case leaves txt_enchant for
        /// Setup(Guardian) to decide from the enchant value. The skill case leaves icon visibility
        /// to Setup(ActiveSkill). Any other kind also hides the icon and clears both references.
        /// </summary>
        private void ShowAndHideSetup(ContainType type)
        {
            contain_type = type;
            switch (contain_type)
            {
                case ContainType.guardian:
                    {
                        _skill = null;

                        guardian_type.gameObject.SetActive(true);
                        star.gameObject.SetActive(true);
                        txt_level.gameObject.SetActive(true);
                    }
                    break;
                case ContainType.skill:
                    {
                        _guardian = null;

                        guardian_type.gameObject.SetActive(false);
                        star.gameObject.SetActive(false);
                        txt_enchant.gameObject.SetActive(false);
                        txt_level.gameObject.SetActive(false);
                    }
                    break;
                default:
                    {
                        _skill = null;
                        _guardian = null;

                        icon.gameObject.SetActive(false);
                        guardian_type.gameObject.SetActive(false);
                        star.gameObject.SetActive(false);
                        txt_enchant.gameObject.SetActive(false);
                        txt_level.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets to an empty slot. ShowAndHideSetup(non) hides the content widgets and clears the
        /// references before reg_state becomes non and greys them. The board stays visible only if
        /// a default texture has been supplied in this or an earlier call.
        /// </summary>
        public void Init(Texture default_tex)
        {
            _guardian = null;
            _skill = null;
            ShowAndHideSetup(ContainType.non);
            reg_state = RegState.non;

            if (register != null)
                register.gameObject.SetActive(false);

            if (register2 != null)
                register2.gameObject.SetActive(false);

            if (default_tex != null)
                default_board_tex = default_tex;

            if (default_board_tex != null)
            {
                board.gameObject.SetActive(true);
                board.SetTexture(default_board_tex);
            }
            else
                board.gameObject.SetActive(false);

            if (guardian_class_type != null)
                guardian_class_type.gameObject.SetActive(false);

            if (ms_lock != null)
                ms_lock.gameObject.SetActive(false);

            icon.gameObject.SetActive(false);
            txt_level.gameObject.SetActive(false);
            txt_enchant.gameObject.SetActive(false);
            star.gameObject.SetActive(false);
        }

        /// <summary>
        /// True when neither a guardian nor a skill is assigned. friend_pc is not considered.
        /// </summary>
        public bool IsEmpty()
        {
            return _guardian == null && _skill == null;
        }

        public void SetLockContain(ContainType type)
        {
            contain_lock_type = type;
        }

        public void Setup(ActiveSkillClass sa)
        {
            // A null skill empties the slot through Init(null). This runs before the lock check,
            // so even a slot limited to guardians can be cleared this way.
            if(sa == null)
            {
                Init(null);
                return;
            }
            
            // The slot is limited to guardians, so the call is ignored and the previous content
            // stays as it was.
            if(contain_lock_type != ContainType.non
                && contain_lock_type != ContainType.skill)
            {
                return;
            }
            
            if (guardian_class_type != null)
                guardian_class_type.gameObject.SetActive(false);

            // ShowAndHideSetup clears _guardian first, so assigning _skill afterwards leaves only
            // the skill.
            ShowAndHideSetup(ContainType.skill);
            _skill = sa;

            // Skill slots always use the board at index 1, whatever the skill.
            board.SetTexture(SkillAssets.SkillBoardIndexToKey(1), AssetType.ATLAS);
            icon.SetTexture(sa.GetIconKey(), AssetType.ATLAS);
            icon.gameObject.SetActive(true);

            if (ms_lock != null)
                ms_lock.gameObject.SetActive(false);
        }

        public void Setup(Guardian g)
        {
            if(g == null)
            {
                Init(null);
                return;
            }
                
            // The slot is limited to skills, so the guardian is ignored and the slot keeps its
            // current content.
            if (contain_lock_type != ContainType.non
                && contain_lock_type != ContainType.guardian)
            {
                return;
            }

            ShowAndHideSetup(ContainType.guardian);
            _guardian = g;

            // With use_op_state on, an over-power group uses the board key for grade 0 instead of
            // the guardian's own grade. The star below still uses the real grade.
            if (use_op_state == true &&
                WorldEntrance.GetLocalKeyManager().ws_access.IsOverPower(_guardian.GetEvolveGroup()) == true) // the vote makes evolution groups over-power
                board.SetTexture(Guardian.GetBoardKey(0), AssetType.ATLAS);
            else
                board.SetTexture(Guardian.GetBoardKey(_guardian.GetGradeData()), AssetType.ATLAS);

            icon.SetTexture(_guardian.GetIconTextureKey(), AssetType.ATLAS);
            icon.gameObject.SetActive(true);

            // The max-level text key and colour apply only when level equals max_lv exactly.
            // Otherwise the regular key and level_color are used.
            if(guardian.level == guardian.max_lv)
            {
                txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", guardian.level));
                txt_level.SetColor(UI_Guardian_Item.max_level_color);
            }
            else
            {
                txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", guardian.level));
                txt_level.SetColor(UI_Guardian_Item.level_color);
            }
            
            guardian_type.SetTexture(g.GetGuardianTypeIconTextureKey(), AssetType.ATLAS);
            
            // The class-type sprite is optional in the prefab. Setup(ActiveSkill) and Init hide it
            // again.
            if (guardian_class_type != null)
            {
                guardian_class_type.SetTexture(Guardian.GetClassTypeTextureKey(g.GetGuardianClassType()), AssetType.ATLAS);
                guardian_class_type.gameObject.SetActive(true);
            }
            
            star.SetTexture(Guardian.GetStarKey(_guardian.GetGradeData()), AssetType.ATLAS);

            // For example, enchant 3 shows "+3". Zero or a negative value hides the label.
            if (g.enchant > 0)
            {
                txt_enchant.gameObject.SetActive(true);
                txt_enchant.SetText(string.Format("+{0}", g.enchant));
            }
            else
                txt_enchant.gameObject.SetActive(false);

            // The lock lookup runs only when the prefab has a lock sprite. Without ms_lock, a
            // locked guardian never enters the locked state. An unlocked guardian leaves reg_state
            // unchanged.
            if (ms_lock != null)
            {
                GuardianLockManager.LockInfo lock_info = GuardianLockManager.GetInstance().GetLock(_guardian.GetGuardianID());
                if (lock_info != null && can_select_locked == false)
                {
                    ms_lock.gameObject.SetActive(true);
                    ms_lock.SetTexture(Guardian.GetLockIconTextureKey(lock_info.type), AssetType.ATLAS);
                    this.reg_state = RegState.locked;
                }
                else
                    ms_lock.gameObject.SetActive(false);
            }

            // Text is the localized cost label, a space, then the guardian's cost value.
            if (txt_cost != null)
                txt_cost.SetText(string.Format("{0} {1}", MultiLangTable.GetString("GUARDIAN_COST"), g.GetCost()));
        }

        public ActiveSkillClass GetSkillActive()
        {
            return _skill;
        }

        public Guardian GetGuardian()
        {
            return _guardian;
        }

        /// <summary>
        /// Stores the player shown in this slot. Only the name label changes, and the nickname is
        /// read only when txt_name exists.
        /// </summary>
        public void SetFriendPC(PlayerCharacter pc_data)
        {
            _friend_pc = pc_data;
            if (txt_name != null)
            {
                // The nickname is turned into text blocks and letters first, so SetTextEllipsis
                // works on the built letters.
                txt_name.SetTextBlocks(TextLabel.MakeTextBlocks(pc_data.GetNickname()));
                txt_name.MakeLetters();
                txt_name.SetTextEllipsis();
            }
        }
    }
}
