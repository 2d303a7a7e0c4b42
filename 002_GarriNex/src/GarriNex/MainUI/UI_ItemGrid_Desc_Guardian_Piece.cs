/*
 * Describes a guardian piece: its name, parameter text, grade star and selling price, and, when
 * enough material slots exist, the recipe that uses this piece along with each material's owned
 * and needed counts. While filling in those counts it works out buildable, read through
 * IsBuidable, which ends true only when a recipe is found and no material falls short.
 */
using UnityEngine;
using A;
using AGameItem = A.GameItem;

using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
    public class UI_ItemGrid_Desc_Guardian_Piece : UI_ItemGrid_Desc_Base
    {
        public TextLabel txt_name;
        public TextLabel txt_desc;
        public MeshSprite star;

        public Transform root_mat;
        public Vector3[] root_mat_poses;
        public UI_ItemSlot[] mat_slots;

        public TextLabel txt_price;

        /// <summary>
        /// Written only inside the recipe block of Setup, which runs when there are more than two
        /// material slots.
        /// </summary>
        bool buildable = false;
        public bool IsBuidable
        {
            get => buildable;
        }

        /// <summary>
        /// Reads item.game_item without null checks, so the slot must hold an item.
        /// </summary>
        public override void Setup(UI_ItemSlot item)
        {
            base.Setup(item);

            AGameItem game_item = item.game_item;

            txt_name.SetText(game_item.GetName());
            txt_desc.SetText(game_item.GetParam());
            if (null != star)
            {
                star.SetTexture(ItemIconTable.GetGradeIcon(game_item.GetQualityType()),TelteLor.Scene.AssetType.png_default);
            }

            if (null != txt_price)
            {
                // N0 formats the price with group separators and no decimals, for example 12345 as
                // 12,345 under an English culture.
                txt_price.SetText(game_item.GetSellingPrice().ToString("N0"));
            }

            // The recipe view needs more than two material slots; with fewer, the materials,
            // buildable and the root position are all left untouched.
            if (mat_slots != null && mat_slots.Length > 2)
            {
                var recipe_ref = AffordanceChecker.recipe_ref_cash.GetRecipeRefByPiece(game_item.GetGuardianId());
                // Essence materials fill slots from index 1 upward, while piece materials use idx2
                // from slot 0. Afterwards idx - 1 equals the essence count and picks the
                // root_mat_poses entry: no essences use entry 0, two essences use entry 2.
                int idx = 1;
                int idx2 = 0;
                // All slots are hidden first so only this recipe's materials show.
                buildable = false;
                foreach(var i in mat_slots)
                {
                    i.gameObject.SetActive(false);
                }
                if (recipe_ref != null)
                {
                    // buildable starts true and drops on any shortfall.
                    
                    //제작 재료 세팅
                    buildable = true;
                    var list = RefGuardianRecipeMaterial.GetGuardianRecipeMaterials(recipe_ref.ref_id);
                    foreach (var rep in list)
                    {
                        AGameItem mat = new AGameItem();
                        int count_enough = 0;
                        // Material type 300 marks a piece material; every other type encodes an
                        // essence.
                        switch(rep.material_type)
                        {
                            default:
                                //정수 세팅
                                int essence_type = rep.material_type % 100;
                                int grade_type = rep.material_type / 100;
                                // A one-count item is built from the essence's item ref only to
                                // show its icon; the amounts are shown through stock_count.
                                mat.Init(RefEssence.GetRef
                                    (grade_type, essence_type).item_ref, 1);
                                mat_slots[idx].gameObject.SetActive(true);
                                mat_slots[idx].Setup(mat);
                                
                                // Owned count against need is shown as owned/need, in red and
                                // clearing buildable when short; for example, 4 owned and 6 needed
                                // shows 4/6 in red.
                                count_enough = AffordanceChecker.instance.essence_count.GetEssenceCount
                                    (essence_type, grade_type);
                                if (rep.material_count > count_enough)
                                {
                                    mat_slots[idx].stock_count.SetColor(Color.red);
                                    buildable = false;
                                }
                                else
                                {
                                    mat_slots[idx].stock_count.SetColor(Color.white);
                                }

                                mat_slots[idx].stock_count.SetText
                                    (string.Format("{0}/{1}", count_enough, rep.material_count));
                                mat_slots[idx].stock_count.gameObject.SetActive(true);

                                ++idx;
                                break;
                            case 300:
                                //재료 조각 세팅
                                mat.Init(rep.material_ref_id, 1);
                                // Piece materials take slot 0 first, then the slots after it.
                                mat_slots[idx2].gameObject.SetActive(true);
                                mat_slots[idx2].Setup(mat);

                                count_enough = AffordanceChecker.instance.essence_count.GetPieceCount
                                    (rep.material_ref_id);
                                if (rep.material_count > count_enough)
                                {
                                    mat_slots[idx2].stock_count.SetColor(Color.red);
                                    buildable = false;
                                }
                                else
                                {
                                    mat_slots[idx2].stock_count.SetColor(Color.white);
                                }
                                mat_slots[idx2].stock_count.SetText
                                    (string.Format("{0}/{1}", count_enough, rep.material_count));
                                mat_slots[idx2].stock_count.gameObject.SetActive(true);
                                ++idx2;
                                break;
                        }
                    }
                }
                //위치 조정
                root_mat.localPosition = root_mat_poses[idx - 1];
            }
        }
    }
}
