/*
 * Fills the evolution board's description panel for a recipe slot. Setup names the guardian the
 * slot's recipe makes, RefreshDesc lists each material as held/needed together with the gold, and
 * RefreshButtonState decides whether building is offered. Building sends the recipe to the server;
 * on success it pushes a notice, clears the box's selected guardian and shows the new guardian on
 * the name panel, which a separate coroutine closes once that panel allows it. All of these read
 * desc_target_slot.Recipe, so they expect a slot that holds a recipe.
 */
using System.Collections;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.SandBox;
using GarriNex.Popup;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The evolution board's description of a recipe: the guardian it makes, its materials as
    /// held/needed, the gold, and the build button that makes it on the server.
    /// </summary>
    public class UI_Guardian_Desc_Isabel : UI_Guardian_DescBase
    {
        // 클래스 아이콘: 4 이상은 4번을 같이 쓴다
        public static readonly string[] texture_class = { A.Guardian.GetClassIcon(0), A.Guardian.GetClassIcon(1), A.Guardian.GetClassIcon(2), A.Guardian.GetClassIcon(3), A.Guardian.GetClassIcon(4) };

        public static string[] class_name
        {
            get
            {
                // Every read builds a new array of five localized names, GUARDIAN_CLASS_0 through
                // GUARDIAN_CLASS_4.
                string[] names = new string[5];
                for (int i = 0; i < names.Length; ++i)
                    names[i] = MultiLangTable.GetString("GUARDIAN_CLASS_" + i);
                return names;
            }
        }

        public TextLabel txt_gold;
        public ButtonControl btn_build;

        UI_Guardian_BoardV2.ShowType show_type;

        void Awake()
        {
            btn_build.SetCallback(gameObject, "OnBtnBuild");
        }

        public void Setup(UI_Guardian_Item slot, UI_Guardian_BoardV2.ShowType type)
        {
            // show_type is stored before the slot is set up, so any refresh that the setup leads
            // to already sees the board's new mode.
            show_type = type;
            Setup(slot);
        }

        public override void Setup()
        {
            RefGuardianRecipe.RefGuardianRecipe_Record recipe = desc_target_slot.Recipe;
            txt_name.SetText(RefGameText.GetName(recipe.target_guardian_ref_id));
            RefreshDesc();
        }

        /// <summary>
        /// Each material as held/needed, and the gold.
        /// </summary>
        public override void RefreshDesc()
        {
            RefGuardianRecipe.RefGuardianRecipe_Record recipe = desc_target_slot.Recipe;
            AffordanceChecker.cache_essence_count counts = AffordanceChecker.instance.essence_count;
            System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
            foreach (RefGuardianRecipeMaterial.RefGuardianRecipeMaterial_Record mat in RefGuardianRecipeMaterial.GetGuardianRecipeMaterials(recipe.ref_id))
            {
                // Same mapping as the forge popup: type 300 uses material_ref_id directly, and any
                // other type goes through RefEssence split by /100 and %100.
                int item_ref_id = mat.material_type == 300 ? mat.material_ref_id : RefEssence.GetRef(mat.material_type / 100, mat.material_type % 100).item_ref;
                lines.Add(string.Format("{0} {1}/{2}", RefItem.GetItem(item_ref_id).name, counts.GetPieceCount(item_ref_id), mat.material_count));
            }
            txt_desc.SetText(string.Join("\n", lines.ToArray()));
            txt_gold.SetText(recipe.gold.ToString("N0"));
            RefreshButtonState();
        }

        public override void RefreshButtonState()
        {
            RefGuardianRecipe.RefGuardianRecipe_Record recipe = desc_target_slot.Recipe;
            // Building is offered only when the board was opened as Menu, and even then only with
            // every material held and enough gold in the session.
            btn_build.btn_enable = show_type == UI_Guardian_BoardV2.ShowType.Menu
                && AffordanceChecker.instance.essence_count.IsBuildabeRecipe(recipe) && A.GameServerClient.GetInstance().GetSession().gold >= recipe.gold;
        }

        IEnumerator OnBtnBuild(ButtonControl b)
        {
            RefGuardianRecipe.RefGuardianRecipe_Record recipe = desc_target_slot.Recipe;
            JsonDic result = new JsonDic();
            yield return A.GameServerClient.GetInstance().MakeGuardian(recipe.ref_id, result);
            if (result.GetString("result") != "ok")
            {
                UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
                yield break;
            }
            UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("GUARDIAN_FORGE_MADE", RefGameText.GetName(recipe.target_guardian_ref_id)));
            UI_GuardianBoxV2.instance.ClearSelectedGuardian();
            // 진화 결과: 만든 가디언의 이름과 등급
            UI_GuardianName.instance.Show();
            // The new guardian is found in GuardianManager by the guardian_uid in the reply.
            UI_GuardianName.instance.SetGuardian(GuardianManager.instance.GetGuardian(result.GetLong("guardian_uid")));
            // The coroutine runs on the name panel rather than on this object, so it keeps waiting
            // even if this description is turned off. Being static, it reads no field of this
            // object.
            UI_GuardianName.instance.StartCoroutine(HideGuardianName());
        }

        // 결과창은 닫아도 될 때(CanHide) 닫는다. 보드가 다시 그려져도 결과창 위에서 기다린다
        static IEnumerator HideGuardianName()
        {
            // Checks once per frame until CanHide turns true.
            while (!UI_GuardianName.instance.CanHide)
                yield return null;
            UI_GuardianName.instance.Hide();
        }
    }
}
