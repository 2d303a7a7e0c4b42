/*
 * Renders one guardian grid cell: a framed board, a hero or item icon, type and class frames,
 * stars, and level or count labels. The cell can be built from a Guardian, an inventory item, a
 * recipe's target, a book entry, or a requirement. Each Setup variant fills the sprites from the
 * reference tables and sets a SlotType, which OnDown reads through IsLocked to decide whether to
 * react to a press. Init clears the cell back to an empty frame, and MakeLock and MakeAddSlot turn
 * it into placeholders; the owning row calls these and OnPool_Despawn. SetSlotReserve,
 * SetSlotUseable and SetSlotEnable rewrite the shaders a previous Setup chose, so the last call
 * decides how the cell looks.
 */
using UnityEngine;
using System.Collections.Generic;

using TelteLor.UI;
using TelteLor;
using TelteLor.Audio;

using GarriNex.Effect;


using TelteLor.Scene;

using GarriNex.SandBox;

using Guardian = A.Guardian;
using InventoryItem = A.GameItem;
using RefItemData = GarriNex.SandBox.RefItem;

namespace GarriNex.MainUI
{
    public class UI_Guardian_Item : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by every cell. ShowLevel uses this color when the guardian's
        /// level equals its max level, and level_color otherwise.
        /// </summary>
        public static Color max_level_color = new Color ( 0.9843137f, 0.5529412f, 0f );
        public static Color level_color = Color.white;

        public UI_Guardian_Row owner;
        public UI_Guardian_RowV2 owner2;
        public Collider col;
        public MeshSprite board;
        public MeshSprite glass;
        public MeshSprite icon;

        public MeshSprite select;
        public MeshSprite icon_new;

        public MeshSprite registered;

        public MeshSprite type_frame;
        public MeshSprite class_frame;
        public MeshSprite star;

        public MeshSprite lock_reason_icon;

        public Texture frame_skill;
        public Texture frame_lock;
        public Texture frame_edge;
        public Texture img_add_slot;

        public TextLabel txt_level_max;
        public TextLabel txt_item_count;
        public TextLabel txt_enchanged_level;

        public Shader default_shader;
        public Shader reserve_shader;
        public Shader disable_shader;

        /// <summary>
        /// When set, OnPool_Despawn calls DiscardTexture on the icon as the cell goes back to the
        /// pool.
        /// </summary>
        public bool discard_icon = false;
        /// <summary>
        /// Update destroys this effect's object once the board's last clip reaches End. After
        /// change_ebp_destroy_time has passed, it only drops the reference and leaves the object in
        /// place.
        /// </summary>
        public Effect_BasicParam change_ebp = null;
        public float change_ebp_destroy_time = 0f;

        /// <summary>
        /// Captured in Awake before any press changes the scale. OnDown shrinks the cell to 95% of
        /// it, for example (1,1,1) becomes (0.95,0.95,0.95), and OnUp restores it.
        /// </summary>
        Vector3 or_scale;
        RefGuardian.RefGuardian_Record ref_guardian;
        /// <summary>
        /// The Guardian and InventoryItem Setup overloads each null the other of these two fields.
        /// GetGuardian, ShowLevel and OnSelected read whichever one is set.
        /// </summary>
        Guardian guardian = null;
        RefItemData.RefItem_Record ref_item = null;
        InventoryItem guardian_stone = null;
        /// <summary>
        /// Starts at 0 and is compared with guardian.revision in Update; any difference is stored
        /// and triggers RefreshData.
        /// </summary>
        int revision_id = 0;

        public RefItemData.RefItem_Record RefItem
        {
            get
            {
                return ref_item;
            }
        }

        RefGuardianRecipe.RefGuardianRecipe_Record recipe_ref;
        public RefGuardianRecipe.RefGuardianRecipe_Record Recipe
        {
            get
            {
                return recipe_ref;
            }
        }

        /// <summary>
        /// Enables the collider and calls SetSlotReserve(false), which puts default shaders and
        /// full opacity on the board and icon before any Setup runs.
        /// </summary>
        void Awake()
        {
            or_scale = transform.localScale;

            if (col != null)
                col.enabled = true;

            SetSlotReserve(false);

            if (board != null)
                board.Invalidate();

            if (icon != null)
                icon.Invalidate();

            guardian = null;
            guardian_stone = null;
        }

        private void Start()
        {
        }

        private void Update()
        {
            // This runs only while a Guardian is shown, so cells set up from an item or as
            // placeholders never call RefreshData.
            if (guardian != null && revision_id != guardian.revision)
            {
                revision_id = guardian.revision;
                RefreshData();
            }

            if (change_ebp != null)
            {
                if (board.GetLastClipState() == ClipState.End)
                {
                    Destroy(change_ebp.gameObject);
                    change_ebp = null;
                    change_ebp_destroy_time = 0f;
                }

                if (change_ebp_destroy_time < Time.time)
                {
                    change_ebp = null;
                }
            }
        }

        /// <summary>
        /// Reactivates the GameObject in case a caller hid it, so the pooled cell comes back
        /// visible.
        /// </summary>
        public void OnPool_Despawn()
        {
            gameObject.SetActive(true);

            if (icon != null)
            {
                if (discard_icon)
                    icon.DiscardTexture();
            }
        }

        /// <summary>
        /// Same as passing op_expression true, which allows the over-power board frame.
        /// </summary>
        public void Setup(Guardian g)
        {
            Setup(g, true);
        }

        /// <summary>
        /// The restriction lookup comes first: it decides the shaders (disable for locked, default
        /// otherwise) and the SlotType. The textures below then follow ref_guardian, and the labels
        /// and overlays are reset for a freshly shown guardian. useable is set true without
        /// touching the shaders, so a locked guardian keeps its disable shader.
        /// </summary>
        public void Setup(Guardian g, bool op_expression)
        {
            if ( !icon.gameObject.activeSelf )
                icon.gameObject.SetActive(true);

            if ( !type_frame.gameObject.activeSelf )
                type_frame.gameObject.SetActive(true);

            guardian_stone = null;
            guardian = g;

            // This record supplies the icon path and the evolution group. When the table holds
            // null here, the texture block below is skipped and the sprites keep their previous
            // textures.
            ref_guardian = RefGuardian.GetInstance()._table_data[guardian.GetRefId()];

            if ( class_frame != null )
            {
                // The test reads g.Class, but the texture path comes from g.GetClassEValue().
                if ( g.Class != 2 )
                {
                    class_frame.gameObject.SetActive(true);
                    class_frame.SetTexture(Guardian.GetGuardianClassFrameResourcePath(g.GetClassEValue()), AssetType.Resources);
                }
                else
                {
                    class_frame.gameObject.SetActive(false);
                }
            }

            // A non-null restriction marks the guardian as locked. Its SlotType becomes Locked, so
            // IsLocked returns true and OnDown ignores presses.
            GuardianRestriction.RestrictionInfo r = GuardianRestriction.Get().GetRestrictionInfo(g.GetGuardianBaseId());
            if (r != null)
            {
                if (lock_reason_icon != null)
                {
                    lock_reason_icon.gameObject.SetActive(true);
                    lock_reason_icon.SetTexture(Guardian.GetLockReasonIconPath(r.reason), AssetType.Resources);
                }

                board.SetShader(disable_shader);
                icon.SetShader(disable_shader);
                type_frame.SetShader(disable_shader);

                if ( class_frame != null )
                    class_frame.SetShader(disable_shader);

                star.SetShader(disable_shader);

                slot_type = SlotType.Locked;
            }
            else
            {
                if (lock_reason_icon != null)
                {
                    lock_reason_icon.gameObject.SetActive(false);
                }

                board.SetShader(default_shader);
                icon.SetShader(default_shader);
                type_frame.SetShader(default_shader);

                if ( class_frame != null )
                    class_frame.SetShader( default_shader );

                star.SetShader(default_shader);

                slot_type = SlotType.Normal;
            }

            if (glass != null)
                glass.gameObject.SetActive(true);

            if (ref_guardian != null)
            {
                if ( op_expression )
                {
                    // The over-power frame (grade frame 0) is used only when op_expression is
                    // true, the over_power patch is applied, and the OP checker flags the
                    // evolution group. Every other path uses the expression grade.
                    if ( VersionConfig.IsPatchApplied("over_power") )
                    {
                        if ( GameData.Instance.GetOPChecker().IsOverPower((int)ref_guardian.evolution_group) ) // the vote makes evolution groups over-power
                            board.SetTexture(Guardian.GetGradeFrameResourcePath(0), AssetType.Resources);
                        else
                            board.SetTexture( Guardian.GetGradeFrameResourcePath( g.GetExpressionGrade()), AssetType.Resources);
                    }
                    else
                        board.SetTexture( Guardian.GetGradeFrameResourcePath( g.GetExpressionGrade()), AssetType.Resources);
                }
                else
                    board.SetTexture(Guardian.GetGradeFrameResourcePath(g.GetExpressionGrade()), AssetType.Resources);

                if (star != null)
                {
                    star.gameObject.SetActive(true);
                    star.SetTexture(Guardian.GetStarResourcePath(g.GetExpressionGrade()), AssetType.Resources);
                }

                icon.SetTexture(ref_guardian.hero_icon_path, AssetType.Resources);
             
                type_frame.SetTexture(Guardian.GetGuardianTypeFrameResourcePath(g.GetGuardianGroup()), AssetType.Resources);

                // The "+N" label appears only for a positive enhance level; for example, level 3
                // shows "+3" and level 0 hides the label.
                if (txt_enchanged_level != null)
                {
                    if (g.GetEnhanceLevel() > 0)
                    {
                        txt_enchanged_level.gameObject.SetActive(true);
                        txt_enchanged_level.SetText(string.Format("+{0}", g.GetEnhanceLevel()));
                    }
                    else
                    {
                        txt_enchanged_level.gameObject.SetActive(false);
                    }
                }
            }

            // The new marker stays visible until the guardian is checked, which OnSelected does.
            if (icon_new != null)
            {
                if (guardian.IsChecked)
                    icon_new.gameObject.SetActive(false);
                else
                    icon_new.gameObject.SetActive(true);
            }

            if (txt_item_count != null)
                txt_item_count.gameObject.SetActive(false);

            if ( registered != null )
                registered.gameObject.SetActive( false );

            if ( select != null )
                select.gameObject.SetActive( false );

            useable = true;

            // The level label is shown here; SetupForRecipe hides it again after calling this
            // method.
            ShowLevel(true);
        }

        /// <summary>
        /// Builds a temporary Guardian for the recipe's target at the max level of its grade, with
        /// the grade capped at 5. For example, grade 6 gives 5 and grade 3 stays 3. It marks the
        /// guardian checked so the new marker stays hidden, then calls Setup with op_expression
        /// false, so the over-power frame is never used.
        /// </summary>
        public void SetupForRecipe( RefGuardianRecipe.RefGuardianRecipe_Record recipe )
        {
            recipe_ref = recipe;

            ref_guardian = RefGuardian.GetGuardian((int)recipe.target_guardian_ref_id);
            // The reference grade is cast to byte for the grade-info lookup that supplies
            // max_level and grade.
            RefGuardianGradeInfo.RefGuardianGradeInfo_Record rgdi = RefGuardianGradeInfo.GetInstance().Get((byte)ref_guardian.grade);

            Guardian g = new Guardian();
            g.SetGuardian((int)recipe.target_guardian_ref_id, rgdi.max_level, Mathf.Min( 5, (int)rgdi.grade));
            g.IsChecked = true;   
                
            Setup( g, false );

            List<RefGuardianRecipeMaterial.RefGuardianRecipeMaterial_Record> materials = RefGuardianRecipeMaterial.GetGuardianRecipeMaterials((int)recipe.ref_id);
            // Only the first material whose material_type is 300 sets ref_item, which RefItem
            // exposes. If none matches, ref_item keeps whatever value it had before.
            foreach (RefGuardianRecipeMaterial.RefGuardianRecipeMaterial_Record material in materials)
            {
                if (material.material_type == 300)
                {
                    ref_item = RefItemData.GetItem((int)material.material_ref_id);
                    break;
                }
            }

            // Runs after Setup, which had shown the level and enhance labels, so both end up
            // hidden.
            txt_level_max.gameObject.SetActive(false);
            txt_enchanged_level.gameObject.SetActive(false);

            useable = true;
        }

        /// <summary>
        /// Takes the board frame from the reference record's grade rather than the instance's
        /// expression grade, while the star uses the instance's expression grade. bCheck picks the
        /// default or disable shader for the icon and star. The board, type frame and class frame
        /// keep their existing shaders, and slot_type is not changed.
        /// </summary>
        public void SetupForBook(Guardian g, bool bCheck)
        {
            icon.gameObject.SetActive(true);
            useable = true;
            // This shader is temporary: the bCheck branch at the end replaces it when that branch
            // is reached.
            icon.SetShader(Shader.Find("DSCommon/UI/Basic"));

            guardian_stone = null;
            guardian = g;

            ref_guardian = RefGuardian.GetInstance()._table_data[guardian.GetRefId()];

            if (icon_new != null)
                icon_new.gameObject.SetActive(false);

            if (glass != null)
                glass.gameObject.SetActive(false);

            if (txt_item_count != null)
                txt_item_count.gameObject.SetActive(false);

            if (registered != null)
                registered.gameObject.SetActive(false);

            if ( class_frame != null )
            {
                if ( ref_guardian.Class != 2 )
                {
                    class_frame.gameObject.SetActive( true );
                    class_frame.SetTexture(Guardian.GetGuardianClassFrameResourcePath((int)ref_guardian.Class), AssetType.Resources);
                }
                else
                {
                    class_frame.gameObject.SetActive(false);
                }
            }

            if (type_frame != null)
            {
                type_frame.gameObject.SetActive(true);
                type_frame.SetTexture(Guardian.GetGuardianTypeFrameResourcePath((int)ref_guardian.guardian_group), AssetType.Resources);
            }

            if (txt_level_max != null)
            {
                ShowLevel(true);
            }

            if (txt_enchanged_level != null)
            {
                if (g.GetEnhanceLevel() > 0)
                {
                    txt_enchanged_level.gameObject.SetActive(true);
                    txt_enchanged_level.SetText(string.Format("+{0}", g.GetEnhanceLevel()));
                }
                else
                {
                    txt_enchanged_level.gameObject.SetActive(false);
                }
            }

            if (select != null)
                select.gameObject.SetActive(false);

            if (ref_guardian == null)
                return;

            if ( VersionConfig.IsPatchApplied("over_power") )
            {
                if ( GameData.Instance.GetOPChecker().IsOverPower((int)ref_guardian.evolution_group) ) // the vote makes evolution groups over-power
                    board.SetTexture(Guardian.GetGradeFrameResourcePath(0), AssetType.Resources);
                else
                    board.SetTexture(Guardian.GetGradeFrameResourcePath((int)ref_guardian.grade), AssetType.Resources);
            }
            else
                board.SetTexture(Guardian.GetGradeFrameResourcePath((int)ref_guardian.grade), AssetType.Resources);

            if ( star != null )
            {
                star.gameObject.SetActive( true );
                star.SetTexture(Guardian.GetStarResourcePath(g.GetExpressionGrade()), AssetType.Resources);
            }

            icon.SetTexture(ref_guardian.hero_icon_path, AssetType.Resources);

            // bCheck true gives a normal look; false greys out the icon and star with the disable
            // shader.
            if (bCheck)
            {
                icon.SetShader(default_shader);
                if (star != null)
                    star.SetShader(default_shader);
            }
            else
            {
                icon.SetShader(disable_shader);
                if (star != null)
                    star.SetShader(disable_shader);
            }
        }

        /// <summary>
        /// Shows a stack of items. The guardian is cleared, the type frame appears only for the
        /// item types listed in the switch, the class frame is always hidden, and the stars appear
        /// only for types 22 and 31. The method ends with SetSlotUseable(true) and SlotType.Normal,
        /// so every shader returns to default.
        /// </summary>
        public void Setup(InventoryItem i)
        {
            icon.gameObject.SetActive(true);

            if (lock_reason_icon != null)
                lock_reason_icon.gameObject.SetActive(false);

            guardian = null;
            guardian_stone = i;

            if ( type_frame != null )
            {
                switch ( i.GetItemType() )
                {
                case 30:
                case 31:
                case 40:
                case 41:
                case 16:
                case 22:
                    string resource_path = Guardian.GetGuardianTypeFrameResourcePath((int)i.GetRefTable().guardian_group);
                    // An empty path from the guardian-group lookup hides the frame instead of
                    // loading a texture.
                    if ( string.IsNullOrEmpty( resource_path ) )
                    {
                        type_frame.gameObject.SetActive( false );
                    }
                    else
                    {
                        type_frame.gameObject.SetActive( true );
                        type_frame.SetTexture( resource_path, AssetType.Resources);
                    }
                    break;

                default:
                    type_frame.gameObject.SetActive(false);
                    break;
                }
            }

            if ( class_frame != null )
            {
                class_frame.gameObject.SetActive( false );
            }

            ref_item = RefItemData.GetItem(i.GetItemId());

            if (glass != null)
                glass.gameObject.SetActive(true);

            // When the item id has no reference record, the board and icon keep their previous
            // textures.
            if (ref_item != null)
            {
                board.SetTexture(i.GetGradeFrameResourcePath(), AssetType.Resources);
                icon.SetTexture(InventoryItem.GetIconResourcePath(ref_item), AssetType.Resources);
            }

            if ( registered != null )
                registered.gameObject.SetActive( false );

            if ( select != null )
                select.gameObject.SetActive( false );

            short it = guardian_stone.GetItemType();
            if ( star != null )
            {
                if ( it == 22 || it == 31 )
                {
                    star.gameObject.SetActive(true);
                    star.SetTexture(Guardian.GetStarResourcePath(guardian_stone.GetGrade()), AssetType.Resources );
                }
                else
                {
                    star.gameObject.SetActive(false);
                }
            }

            // The count label appears only for checkable items with more than one in the stack.
            // "N0" adds group separators, so 1500 shows as "1,500" in a culture that uses commas.
            if (i.IsCheckable == true)
            {
                txt_item_count.SetText( i.GetItemCount().ToString() );
                if (i.GetItemCount() > 1)
                {
                    txt_item_count.gameObject.SetActive(true);
                    txt_item_count.SetText(i.GetItemCount().ToString("N0"));
                }
                else
                {
                    txt_item_count.gameObject.SetActive(false);
                }
            }
            else
            {
                txt_item_count.gameObject.SetActive(false);
            }

            ShowLevel( false );

            bool bEnchanted = false;

            if (txt_enchanged_level != null)
            {
                if (i.GetEnchanceLevel() > 0)
                {
                    txt_enchanged_level.gameObject.SetActive(true);
                    txt_enchanged_level.SetText(string.Format("+{0}", i.GetEnchanceLevel()));
                    bEnchanted = true;
                }
                else
                {
                    txt_enchanged_level.gameObject.SetActive(false);
                }
            }

            if (icon_new != null)
            {
                // The new marker is hidden only for a single, unenchanted item. A stack of 3, or a
                // single item enhanced to +2, shows it.
                if (i.GetItemCount() == 1 && bEnchanted == false)
                {
                    icon_new.gameObject.SetActive(false);
                }
                else
                {
                    icon_new.gameObject.SetActive(true);
                }
            }

            SetSlotUseable(true);
            slot_type = SlotType.Normal;
        }

        /// <summary>
        /// Changes only the board (when tex is not null), the class frame and the star. The
        /// guardian, the item and slot_type stay as they were.
        /// </summary>
        public void SetupNeedGuardian(int need_grade, Texture tex)
        {
            if(tex != null)
                board.SetTexture(tex);

            if (class_frame != null)
            {
                class_frame.gameObject.SetActive(false);
            }

            if (star != null)
            {
                star.gameObject.SetActive(true);
                star.SetTexture(Guardian.GetStarResourcePath(need_grade), AssetType.Resources);
            }
        }
        /// <summary>
        /// The board always uses grade frame 1, and the icon changes only when a path is given. The
        /// label reads "have/need" and turns red when the player has too few; for example, have 2
        /// and need 5 gives a red "2/5", while 5 of 5 is white.
        /// </summary>
        public void SetupNeedItem(int need_count, int have_count, string icon_path, InventoryItem item)
        {
            guardian_stone = item;

            if (class_frame != null)
            {
                class_frame.gameObject.SetActive(false);
            }

            board.SetTexture(InventoryItem.GetGradeFrameResourcePath(1), AssetType.Resources);

            if(!string.IsNullOrEmpty(icon_path))
            {
                icon.SetTexture(icon_path, AssetType.Resources);

                icon.gameObject.SetActive(true);
            }

            txt_item_count.gameObject.SetActive(true);

            if (need_count > have_count)
                txt_item_count.SetColor(Color.red);
            else
                txt_item_count.SetColor(Color.white);

            txt_item_count.SetText(string.Format("{0}/{1}", have_count, need_count));
        }

        public void RefreshData()
        {
        }

        /// <summary>
        /// Locked and empty cells get no feedback at all. An add-slot cell plays the touch sound
        /// but keeps its scale.
        /// </summary>
        public void OnDown()
        {
            if (IsLocked() == true)
                return;

            if (slot_type != SlotType.AddSlot)
                transform.localScale = or_scale * 0.95f;

            SoundEffectModule.PlayFromResources("audio_common/battle@skill_button_touch", 0f);
        }

        public void OnUp()
        {
            // The scale is restored before any early return, so a cell that OnDown did not shrink
            // is simply set back to or_scale.
            transform.localScale = or_scale;

            if (guardian == null)
                return;

            TouchData td = InputModule.SingleTouchUp();
            if (td == null)
                return;

            Collider c = InputModule.HitCollider(td.pos);

            if (c == null || c != col)
                return;
        }

        /// <summary>
        /// Marks the shown guardian or item as checked and hides the new marker. For an item it
        /// also calls ResetRevision on UI_Inventory.instance, so that instance must exist whenever
        /// an item is shown.
        /// </summary>
        public void OnSelected()
        {
            select.gameObject.SetActive(true);

            if (guardian != null)
                guardian.IsChecked = true;

            if (guardian_stone != null)
            {
                guardian_stone.SetChecked(true);
                UI_Inventory.instance.ResetRevision();
            }

            if (icon_new != null)
                icon_new.gameObject.SetActive(false);
        }

        public void OnDeselected()
        {
            select.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns the cell to an empty frame with default shaders and every overlay hidden.
        /// SlotType becomes Empty, which IsLocked treats as locked, so presses are ignored until a
        /// Setup runs. ref_item, recipe_ref and crystal_shop_info are not cleared.
        /// </summary>
        public void Init()
        {
            guardian = null;
            guardian_stone = null;

            board.SetShader(default_shader);
            icon.SetShader(default_shader);
            type_frame.SetShader(default_shader);

            icon.gameObject.SetActive(false);
            type_frame.gameObject.SetActive(false);

            if (lock_reason_icon != null)
                lock_reason_icon.gameObject.SetActive(false);

            if (icon_new != null)
                icon_new.gameObject.SetActive(false);

            if (txt_item_count != null)
                txt_item_count.gameObject.SetActive(false);

            if (txt_enchanged_level != null)
                txt_enchanged_level.gameObject.SetActive(false);

            if (star != null)
                star.gameObject.SetActive(false);

            if (select != null)
                select.gameObject.SetActive(false);

            if (registered != null)
                registered.gameObject.SetActive(false);

            if (glass != null)
                glass.gameObject.SetActive(false);

            if ( class_frame != null )
                class_frame.gameObject.SetActive(false);

            board.SetTexture(frame_edge);

            if (txt_level_max != null)
                txt_level_max.gameObject.SetActive(false);

            if (txt_item_count != null)
                txt_item_count.SetColor(Color.white);

            useable = true;
            slot_type = SlotType.Empty;
        }

        public Guardian GetGuardian()
        {
            return guardian;
        }

        public InventoryItem GetGuardianStone()
        {
            return guardian_stone;
        }

        /// <summary>
        /// Only the board and icon change: the reserve shader at half alpha for true, or the
        /// default shader at full alpha for false. Nothing happens when either sprite is missing.
        /// </summary>
        public void SetSlotReserve(bool b)
        {
            if (board == null || icon == null)
                return;

            if (b == true)
            {
                board.SetShader(reserve_shader);
                board.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.5f));

                icon.SetShader(reserve_shader);
                icon.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.5f));
            }
            else
            {
                board.SetShader(default_shader);
                board.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));

                icon.SetShader(default_shader);
                icon.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
            }
        }

        /// <summary>
        /// A stored flag read through IsUseable. Every Setup variant and Init set it back to true.
        /// </summary>
        bool useable = true;
        public bool IsUseable
        {
            get
            {
                return useable;
            }
        }

        /// <summary>
        /// Sets the flag and swaps the board, icon, type frame, class frame and star between the
        /// default and disable shaders together.
        /// </summary>
        public void SetSlotUseable(bool b)
        {
            useable = b;
            if (useable)
            {
                board.SetShader(default_shader);
                icon.SetShader(default_shader);
                if (type_frame != null)
                    type_frame.SetShader(default_shader);

                if ( class_frame != null )
                    class_frame.SetShader(default_shader);

                star.SetShader(default_shader);
            }
            else
            {
                board.SetShader(disable_shader);
                icon.SetShader(disable_shader);
                if (type_frame != null)
                    type_frame.SetShader(disable_shader);

                if ( class_frame != null )
                    class_frame.SetShader(disable_shader);

                star.SetShader(disable_shader);
            }
        }

        /// <summary>
        /// Toggling the collider stops the cell from being hit-tested. Passing true restores only
        /// the board and icon through SetSlotReserve(false); the type frame keeps the shader it
        /// had.
        /// </summary>
        public void SetSlotEnable(bool b)
        {
            if ( col != null )
                col.enabled = b;

            if ( b )
            {
                SetSlotReserve( false );
            }
            else
            {
                board.SetShader( disable_shader );
                icon.SetShader( disable_shader );
                type_frame.SetShader( disable_shader );
            }
        }

        /// <summary>
        /// At max level, for example 60 of 60, the label uses GUARDIAN_DESC_ICON_LEVEL_MAX_V2 with
        /// the current level in orange. Otherwise, for example 40 of 60, it uses
        /// GUARDIAN_DESC_ICON_LEVEL with the max level in white. The label is hidden when b is
        /// false or no guardian is set.
        /// </summary>
        public void ShowLevel( bool b )
        {
            if ( txt_level_max != null )
            {
                if ( b && guardian != null )
                {
                    if ( guardian.GetMaxLevel() == guardian.GetLevel() )
                    {
                        txt_level_max.SetText( MultiLangTable.GetString ("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", guardian.GetLevel().ToString() ) );
                        txt_level_max.SetColor( max_level_color );
                    }
                    else
                    {
                        txt_level_max.SetText( MultiLangTable.GetString ("GUARDIAN_DESC_ICON_LEVEL", guardian.GetMaxLevel().ToString() ) );
                        txt_level_max.SetColor( level_color );
                    }
                    txt_level_max.gameObject.SetActive( true );
                }
                else
                {
                    txt_level_max.gameObject.SetActive( false );
                }
            }
        }

        /// <summary>
        /// Normal allows presses. Locked and Empty both make IsLocked return true, and AddSlot
        /// plays the press sound without shrinking the cell.
        /// </summary>
        public enum SlotType
        {
            Normal,
            Locked,
            AddSlot,
            Empty,
        }

        SlotType slot_type = SlotType.Empty;

        /// <summary>
        /// Init must come first: it sets the board to frame_edge and the type to Empty, and the two
        /// lines after it replace both.
        /// </summary>
        public void MakeLock()
        {
            Init();
            board.SetTexture(frame_lock);
            slot_type = SlotType.Locked;
        }

        /// <summary>
        /// Only the type changes; the textures stay as the last Setup or Init left them.
        /// </summary>
        public void MakeAddSlot()
        {
            slot_type = SlotType.AddSlot;
        }

        public SlotType GetSlotType()
        {
            return slot_type;
        }

        public bool IsNormal()
        {
            return slot_type == SlotType.Normal;
        }

        /// <summary>
        /// Empty counts as locked, so a freshly initialised cell ignores presses just like a locked
        /// one.
        /// </summary>
        public bool IsLocked()
        {
            return slot_type == SlotType.Locked || slot_type == SlotType.Empty;
        }

        public bool IsAddSlot()
        {
            return slot_type == SlotType.AddSlot;
        }

        /// <summary>
        /// The point shop's slot this slot sells in the crystal shop.
        /// </summary>
        RefGuardianPointShop.RefGuardianPointShop_Record crystal_shop_info;

        public void SetCrystalShopInfo(RefGuardianPointShop.RefGuardianPointShop_Record info)
        {
            crystal_shop_info = info;
        }

        public RefGuardianPointShop.RefGuardianPointShop_Record GetCrystalShopInfo()
        {
            return crystal_shop_info;
        }
    }
}
