using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A member's character and guardians, a slot each: a tap on one shows it in the member view's
	/// model info (the character first).
	/// </summary>
	public class UI_MemberGuardianBoard : MonoBehaviour
	{
		public ButtonControl btn_char;
		/// <summary>
		/// One slot per guardian, each with its button; slots beyond the guardians are hidden.
		/// </summary>
		public UI_Guardian_Item[] slots;

		PlayerCharacter pc_data;

		void Awake()
		{
			btn_char.SetCallback(gameObject, "OnBtnChar");
			foreach (UI_Guardian_Item slot in slots)
			{
				slot.GetComponent<ButtonControl>().SetCallback(gameObject, "OnBtnGuardian");
			}
		}

		public void LoadGuardian(PlayerCharacter pc, Guardian[] guardians)
		{
			pc_data = pc;
			for (int i = 0; i < slots.Length; ++i)
			{
				if (i < guardians.Length && guardians[i] != null)
				{
					slots[i].gameObject.SetActive(true);
					slots[i].Setup(guardians[i]);
				}
				else
				{
					slots[i].gameObject.SetActive(false);
				}
			}
			Select("OnSelectPlayer", pc_data);
		}

		void OnBtnChar(ButtonControl b)
		{
			Select("OnSelectPlayer", pc_data);
		}

		void OnBtnGuardian(ButtonControl b)
		{
			Select("OnSelectGuardian", b.GetComponent<UI_Guardian_Item>().GetGuardian());
		}

		// 멤버 뷰의 모델 정보에 보인다
		void Select(string message, object target)
		{
			GetComponentInParent<UI_MemberView>().char_model_view.SendMessage(message, target);
		}
	}
}
