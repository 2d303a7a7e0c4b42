using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The HUD's menu at the bottom: a button for each screen that no town section opens.
	/// </summary>
	public class UI_MenuShortCut : MonoBehaviour
	{
		private static UI_MenuShortCut _instance;
		public static UI_MenuShortCut instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_MenuShortCut", typeof(GameObject)));
					obj.name = "UI_MenuShortCut";
					_instance = obj.GetComponent<UI_MenuShortCut>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TelteLor.UI.ButtonControl btn_op_guardian;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_op_guardian.SetCallback(gameObject, "OnBtnOpGuardian");
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		void OnBtnOpGuardian(TelteLor.UI.ButtonControl b)
		{
			UI_OpGuardian.instance.Show();
		}
	}
}
