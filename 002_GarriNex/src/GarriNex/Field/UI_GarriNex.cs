/*
 * Builds and runs the reward popup for the player character. Show clears old slots, spawns the
 * effect, raises the input layer, reads talent points from the level table, clones slots from a
 * hidden template and fades in. OnFadeEnd then reveals the slots in turn. OK calls Hide, which
 * destroys the effect, lowers the input layer and fades out; OnFadeEnd with true then deactivates
 * the popup. The static instance is set in InitSingleton and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.Field{

/// <summary>
/// Garrinex popup: title by class, reward slots revealed one by one, OK unlocked only after the
/// last slot shows.
/// </summary>
public class UI_GarriNex : PopupPanel {

	public static UI_GarriNex instance;

	public TextLabel title_text;
	public UI_GarriNex_Slot item_source; // source for item slot
	public Transform slot_root;
	public ButtonControl btn_ok;
	public GameObject effect_source;
	public AudioClip audio_garrinex;
	Effect.Effect_BasicParam effect_root;
	UI_GarriNex_Slot[] slots;

	void InitSingleton () {
		instance = this;
		gameObject.SetActive (false);
		item_source.gameObject.SetActive (false);
		// The template is kept inactive under the popup, so every clone made by MakeSlot also
		// starts inactive until its own Show runs.
		item_source.transform.parent = transform;

		btn_ok.SetCallback (gameObject, "OnBtnOk");
	}
	
	void OnDestroy() {
		instance = null;
	}

	public void Show () {
		float delay = TelteLor.Audio.SoundEffectModule.Play(audio_garrinex, 0.0f);

		effect_root = Effect.Effect_BasicParam.Spawn(effect_source, FieldUI_Tracker.instance.transform, FieldUI_Tracker.instance.transform);

		// Removes slots left from an earlier Show so entries never stack up.
		Util.DestroyAllChildren (slot_root.gameObject);
		var pc = FieldControl.instance.GetPC();
		var char_data = pc.char_data;

		var level = char_data.charLv;

		// Any other CharType value leaves the title text as it was.
		switch (char_data.CharType())
		{
		case 1:
			title_text.SetText (MultiLangTable.GetString ("POPUP_GARRINEX_WARRIOR", level.ToString ()));
			break;
		case 2:
			title_text.SetText (MultiLangTable.GetString ("POPUP_GARRINEX_ARCHER", level.ToString ()));
			break;
		case 3:
			title_text.SetText (MultiLangTable.GetString ("POPUP_GARRINEX_SORCERESS", level.ToString ()));
			break;
		}
		
		btn_ok.enabled = false;

		// input layer
		InputModule.LayerUp ();
		// Binds the popup's controls to the layer just raised; Hide's LayerDown undoes it.
		BaseControl.SetInputLayer (transform, InputModule.layer);
		
		int talent_point = 0;
		A.PcLevelTable refdic_pc_level = (A.PcLevelTable)SandBox.RefData.GetInstance().GetRefTableData("ref_pc_level");

		A.PcLevelTable.PcLevel pc_level;

		// Key is type and previous level, e.g. CharType 2 at level 10 gives "2:9"; if no row
		// matches, talent_point stays 0 and no talent slot is made.
		string str_search = char_data.CharType() + ":" + (char_data.charLv - 1);

		if(refdic_pc_level.dataList.TryGetValue(str_search, out pc_level))
		{
			talent_point = pc_level.talent_succescount;
		}

		A.skill_active_data showPcSkill = null;

		// Talent point
		var list_active = new System.Collections.Generic.List<UI_GarriNex_Slot>();
		
		if (showPcSkill != null) {
			UI_GarriNex_Slot new_slot = MakeSlot();
			list_active.Add (new_slot);
			new_slot.Setup_ActiveSkill (showPcSkill);
		}

		if (talent_point > 0) {
			UI_GarriNex_Slot new_slot = MakeSlot();
			list_active.Add (new_slot);
			new_slot.Setup_TalentPoint (talent_point);
		}

		slots = list_active.ToArray();
		// With two slots, each moves one width along its own x axis in opposite directions, e.g.
		// width 0.1 puts them at -0.1 and +0.1.
		if(slots.Length == 2) {
			slots[0].transform.Translate(-item_source.width,0,0);
			slots[1].transform.Translate(item_source.width,0,0);
		}

		gameObject.SetActive (true);
		FadeIn ();
	}
		
	public UI_GarriNex_Slot MakeSlot () {
		GameObject obj = (GameObject)Instantiate(item_source.gameObject);
		UI_GarriNex_Slot slot = obj.GetComponent<UI_GarriNex_Slot>();
		
		// Reset after reparenting so each clone starts at slot_root's origin before any Translate
		// in Show.
		obj.transform.parent = slot_root;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		
		return slot;
	}
	
	public void Hide () {
		Destroy(effect_root.gameObject);
		effect_root = null;

		InputModule.LayerDown ();
		// sequence
		FadeOut ();
	}

	IEnumerator OnFadeEnd ( bool is_fade_out ) {
		if (is_fade_out) {
			gameObject.SetActive (false);
		} else {
			// Reveal timing: with two slots, the first shows at 0.5 s, the second at 1.3 s, and OK
			// enables at 2.1 s.
			yield return new WaitForSeconds (0.5f);
			foreach(var slot in slots) {
				slot.Show ();
				yield return new WaitForSeconds (0.8f);
			}

			btn_ok.enabled = true;
		}
	}

	void OnBtnOk (ButtonControl b) {
		Hide ();
	}
}

}
