using UnityEngine;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.Popup
{
	/// <summary>
	/// The level-up (garrinex) popup in the town: a screen notes the character's level before a
	/// request that may raise it, and after the answer the popup shows the new level, titled by
	/// the character's class, when it rose.
	/// </summary>
	public class UI_Popup_GarriNex : PopupPanel
	{
		static UI_Popup_GarriNex _instance;
		public static UI_Popup_GarriNex instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_GarriNex", typeof(GameObject)));
					obj.name = "UI_Popup_GarriNex";
					_instance = obj.GetComponent<UI_Popup_GarriNex>();
					MainUI.MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel title_text;
		public ButtonControl btn_ok;

		int pre_level;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_ok.SetCallback(gameObject, "OnBtnOk");
		}

		public void SetPreLevelData(A.PlayerCharacter pc)
		{
			pre_level = pc != null ? pc.GetLevel() : 0;
		}

		/// <summary>
		/// Shows the popup when the character's level rose since SetPreLevelData.
		/// </summary>
		public void Check_n_Show(A.PlayerCharacter pc)
		{
			if (pc == null || pc.GetLevel() <= pre_level)
			{
				return;
			}
			pre_level = pc.GetLevel();
			switch (pc.class_type)
			{
			case 1:
				title_text.SetText(MultiLangTable.GetString("POPUP_GARRINEX_WARRIOR", pre_level.ToString()));
				break;
			case 2:
				title_text.SetText(MultiLangTable.GetString("POPUP_GARRINEX_ARCHER", pre_level.ToString()));
				break;
			case 3:
				title_text.SetText(MultiLangTable.GetString("POPUP_GARRINEX_SORCERESS", pre_level.ToString()));
				break;
			}
			gameObject.SetActive(true);
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			FadeIn();
		}

		void OnBtnOk(ButtonControl b)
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
