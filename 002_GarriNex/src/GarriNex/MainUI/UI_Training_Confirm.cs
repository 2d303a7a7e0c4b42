using System.Collections;
using UnityEngine;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The skill book's and the training's question before a skill point goes into a skill: the skill and the level
	/// it reaches. Yes learns it on the server; the board redraws from the skill's revision.
	/// </summary>
	public class UI_Training_Confirm : MonoBehaviour
	{
		public TextLabel txt_name;
		public TextLabel txt_level;
		public ButtonControl btn_ok;
		public ButtonControl btn_cancel;

		A.skill_active_data skill;

		void Awake()
		{
			btn_ok.SetCallback(gameObject, "OnBtnOK");
			btn_cancel.SetCallback(gameObject, "OnBtnCancel");
		}

		public void Setup(A.skill_active_data s)
		{
			skill = s;
			txt_name.SetText(s.GetName());
			txt_level.SetText(string.Format(MultiLangTable.GetString("SKILL_LEVEL_TEXT"), s.GetLevel() + 1, s.ref_data.max_level));
		}

		/// <summary>
		/// Over the screen that asks (the skill book or the training): out of the book's view onto
		/// the camera the first time, one input layer up until it is answered.
		/// </summary>
		public void Show()
		{
			if (transform.parent == UI_SkillBox.instance.transform)
				MainUI_AttachData.AttachToCamera(this);
			if (!gameObject.activeSelf)
				TelteLor.InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, TelteLor.InputModule.layer);
			gameObject.SetActive(true);
		}

		void OnBtnOK(ButtonControl b)
		{
			OnBtnCancel(b);
			// Hidden, this object runs no coroutine: the client sends the request.
			A.GameServerClient.GetInstance().StartCoroutine(Learn());
		}

		IEnumerator Learn()
		{
			JsonDic result = new JsonDic();
			yield return A.GameServerClient.GetInstance().learn_skill_active_req(A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetPcUid(), skill.GetSkillId(), result);
			if (result.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
			}
		}

		void OnBtnCancel(ButtonControl b)
		{
			TelteLor.InputModule.LayerDown();
			gameObject.SetActive(false);
		}
	}
}
