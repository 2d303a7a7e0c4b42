using UnityEngine;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The picture of a platform promotion's reward (the new user event's, which a stage clear
	/// can bring), over the screen until closed.
	/// </summary>
	public class UI_HSPCGP_RewardImage : PopupPanel
	{
		private static UI_HSPCGP_RewardImage _instance;
		public static UI_HSPCGP_RewardImage instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_HSPCGP_RewardImage", typeof(GameObject)));
					obj.name = "UI_HSPCGP_RewardImage";
					_instance = obj.GetComponent<UI_HSPCGP_RewardImage>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public PictureControl url_image;
		public ButtonControl btn_close;

		void InitSingleton()
		{
			// The picture is loaded through the picture manager.
			PictureDataManager.PrepareSingleton();
			btn_close.SetCallback(gameObject, "OnBtnClose");
			gameObject.SetActive(false);
		}

		public void Show(string image_url)
		{
			url_image.Setup_ForImage(image_url, "reward_image_" + EncryptUtils.EncryptMD5(image_url));
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			gameObject.SetActive(true);
			BaseControl.SetInputLayer(transform, InputModule.layer);
			FadeIn();
		}

		void OnBtnClose(ButtonControl b)
		{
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
