/*
 * Holds one reward entry's icon, name and description. The Setup methods fill it either for an
 * active skill or for a talent point, and Show activates the slot and fades it in. In the editor,
 * OnDrawGizmos draws green axes through the slot origin.
 */
using UnityEngine;
using TelteLor.UI;

namespace GarriNex.Field {
/// <summary>
/// One reward entry, kept hidden until UI_GarriNex calls Show.
/// </summary>
public class UI_GarriNex_Slot : PopupPanel {

	public MeshSprite new_icon;
	public MeshSprite icon;
	public TextLabel txt_name;
	public TextLabel desc;

	/// <summary>
	/// Offset UI_GarriNex moves each slot when two are shown; the white gizmo lines mark it.
	/// </summary>
	public float width = 0.1f;

	void OnDrawGizmos () {
		Gizmos.color = Color.green;
		Gizmos.DrawLine (transform.TransformPoint (new Vector3 (-10, 0, 0)),
						 transform.TransformPoint (new Vector3 (10, 0, 0)));
		Gizmos.DrawLine (transform.TransformPoint (new Vector3 (0, -10, 0)),
						 transform.TransformPoint (new Vector3 (0, 10, 0)));

		Gizmos.color = Color.white;
		Gizmos.DrawLine (transform.TransformPoint (new Vector3 (-width, -10, 0)),
						 transform.TransformPoint (new Vector3 (-width, 10, 0)));
		Gizmos.DrawLine (transform.TransformPoint (new Vector3 (width, -10, 0)),
						 transform.TransformPoint (new Vector3 (width, 10, 0)));
	}

	/// <summary>
	/// Skill entries show the new-item marker and hide the description.
	/// </summary>
	public void Setup_ActiveSkill (A.skill_active_data pc_skill) {
		new_icon.gameObject.SetActive (true);
	
		icon.SetTexture (pc_skill.SkillIcon (), TelteLor.Scene.AssetType.Light);
		txt_name.SetText (pc_skill.SkillName ());
		desc.gameObject.SetActive (false);
	}

	/// <summary>
	/// The description text is still set here even though its object is hidden, so it appears only
	/// if something reactivates desc.
	/// </summary>
	public void Setup_TalentPoint (int point) {
		new_icon.gameObject.SetActive (false);

		txt_name.SetText (MultiLangTable.GetString ("POPUP_GARRINEX_TALENT_POINT", point.ToString ()));
		desc.gameObject.SetActive (false);
		desc.SetText (MultiLangTable.GetString ("POPUP_GARRINEX_TALENT_POINT"));
	}

	public void Show () {
		gameObject.SetActive (true);
		FadeIn ();
	}

}

}
