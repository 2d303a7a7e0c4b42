/*
 * Runs the guardian forge popup as a singleton. Setup finds the recipe for a piece's guardian and
 * fills in the target name, one held/needed line per material and the gold cost; Show only opens
 * the panel, so Setup supplies what it displays. The make button is enabled only when the cached
 * essence counts can build the recipe and the session gold covers its cost. Making sends the
 * recipe to the server, pushes a notice with the guardian's name on success and closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.SandBox;
using GarriNex.Popup;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The guardian forge: the recipe a guardian's piece belongs to, with the guardian it makes,
	/// each material (pieces, essences) as held/needed and the gold; make builds the guardian
	/// once the bag holds them all.
	/// </summary>
	public class UI_GuardianForge : PopupPanel
	{
		static UI_GuardianForge _instance;
		public static UI_GuardianForge instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_GuardianForge", typeof(GameObject)));
					obj.name = "UI_GuardianForge";
					_instance = obj.GetComponent<UI_GuardianForge>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_guardian;
		public TextLabel txt_materials;
		public TextLabel txt_gold;
		public ButtonControl btn_make;
		public ButtonControl btn_close;

		RefGuardianRecipe.RefGuardianRecipe_Record recipe;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_make.SetCallback(gameObject, "OnBtnMake");
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void Show()
		{
			// Only a first opening raises the input layer, so one Hide balances it.
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				InputModule.LayerUp();
				BaseControl.SetInputLayer(transform, InputModule.layer);
			}
			FadeIn();
		}

		/// <summary>
		/// The recipe of the piece's guardian; none leaves make off.
		/// </summary>
		public void Setup(A.GameItem piece)
		{
			// The recipe is looked up by the piece's guardian id in the AffordanceChecker recipe
			// cache.
			recipe = AffordanceChecker.recipe_ref_cash.GetRecipeRefByPiece(piece.GetGuardianId());
			if (recipe == null)
			{
				txt_guardian.SetText(string.Empty);
				txt_materials.SetText(string.Empty);
				txt_gold.SetText(string.Empty);
				btn_make.btn_enable = false;
				return;
			}
			txt_guardian.SetText(RefGameText.GetName(recipe.target_guardian_ref_id));
			AffordanceChecker.cache_essence_count counts = AffordanceChecker.instance.essence_count;
			List<string> lines = new List<string>();
			foreach (RefGuardianRecipeMaterial.RefGuardianRecipeMaterial_Record mat in RefGuardianRecipeMaterial.GetGuardianRecipeMaterials(recipe.ref_id))
			{
				// A material_type of exactly 300 names its item directly by material_ref_id. Any
				// other type is split for the essence table: for example 203 looks up
				// RefEssence.GetRef(2, 3) and uses its item_ref.
				int item_ref_id = mat.material_type == 300 ? mat.material_ref_id : RefEssence.GetRef(mat.material_type / 100, mat.material_type % 100).item_ref;
				// Each line reads name, held, needed; a material with 3 of 10 held ends in "3/10".
				lines.Add(string.Format("{0} {1}/{2}", RefItem.GetItem(item_ref_id).name, counts.GetPieceCount(item_ref_id), mat.material_count));
			}
			txt_materials.SetText(string.Join("\n", lines.ToArray()));
			// N0 groups thousands and drops decimals in the current culture; for example, 12000
			// shows as 12,000 in English cultures.
			txt_gold.SetText(recipe.gold.ToString("N0"));
			btn_make.btn_enable = counts.IsBuildabeRecipe(recipe) && A.GameServerClient.GetInstance().GetSession().gold >= recipe.gold;
		}

		IEnumerator OnBtnMake(ButtonControl b)
		{
			JsonDic result = new JsonDic();
			// Uses the recipe from the last Setup. The button is only enabled when that Setup
			// found one.
			yield return A.GameServerClient.GetInstance().MakeGuardian(recipe.ref_id, result);
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("GUARDIAN_FORGE_MADE", RefGameText.GetName(recipe.target_guardian_ref_id)));
			// The panel closes only on success; after an error it stays open with the same recipe.
			Hide();
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		void Hide()
		{
			InputModule.LayerDown();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
				gameObject.SetActive(false);
		}
	}
}
