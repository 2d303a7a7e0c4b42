using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.Popup
{
	/// <summary>
	/// What a battle brought to light (a rare shop opened, an expedition mission, a unique monster),
	/// gathered until the result is shown, then told one after another; OK goes to the next.
	/// </summary>
	public class UI_Popup_FindFeature : PopupPanel
	{
		private static UI_Popup_FindFeature _instance;
		public static UI_Popup_FindFeature instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_FindFeature", typeof(GameObject)));
					obj.name = "UI_Popup_FindFeature";
					_instance = obj.GetComponent<UI_Popup_FindFeature>();
					MainUI.MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public enum FeatureType
		{
			RareShop,
			Expedition,
			UniqueMonster,
		}

		class Feature
		{
			public FeatureType type;
			public int ref_id;
			public string name;
		}

		public TextLabel txt_message;
		public ButtonControl btn_ok;

		List<Feature> features = new List<Feature>();
		int shown_index;

		void InitSingleton()
		{
			btn_ok.SetCallback(gameObject, "OnBtnOK");
			gameObject.SetActive(false);
		}

		/// <summary>
		/// A feature found; a unique monster comes with its table id and name.
		/// </summary>
		public void AddFeature(FeatureType type, int ref_id, string name)
		{
			Feature f = new Feature();
			f.type = type;
			f.ref_id = ref_id;
			f.name = name;
			features.Add(f);
		}

		public bool HaveFeature()
		{
			return features.Count > 0;
		}

		// 새 결과 전에 비우기
		public void InitFeatureInfo()
		{
			features.Clear();
		}

		/// <summary>
		/// Tells the features gathered, the first now; nothing when none was found.
		/// </summary>
		public void Show()
		{
			if (features.Count == 0 || gameObject.activeSelf)
			{
				return;
			}
			shown_index = 0;
			SetMessage(features[0]);
			gameObject.SetActive(true);
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			FadeIn();
		}

		void SetMessage(Feature f)
		{
			switch (f.type)
			{
			case FeatureType.RareShop:
				txt_message.SetText(MultiLangTable.GetString("POPUP_FIND_FEATURE_RARE_SHOP"));
				break;
			case FeatureType.Expedition:
				txt_message.SetText(MultiLangTable.GetString("POPUP_FIND_FEATURE_EXPEDITION"));
				break;
			case FeatureType.UniqueMonster:
				txt_message.SetText(MultiLangTable.GetString("POPUP_FIND_FEATURE_UNIQUE_MONSTER", f.name));
				break;
			}
		}

		/// <summary>
		/// The next feature, or the popup closes after the last; the features told are done.
		/// </summary>
		void OnBtnOK(ButtonControl b)
		{
			++shown_index;
			if (shown_index < features.Count)
			{
				SetMessage(features[shown_index]);
				return;
			}
			features.Clear();
			InputModule.LayerDown();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
