/*
 * A lazily created, camera-attached fader for the PVP transition that starts hidden.
 */
using UnityEngine;
using TelteLor.UI;

namespace GarriNex.Field
{
	/// <summary>
	/// The fade over the screen between the PVP presentation and the battle.
	/// </summary>
	public class UI_PVPScreenFader : AlphaFader
	{
		static UI_PVPScreenFader _instance;

		public static UI_PVPScreenFader instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("field/UI_PVPScreenFader", typeof(GameObject))) as GameObject;
					obj.name = "UI_PVPScreenFader";
					_instance = obj.GetComponent<UI_PVPScreenFader>();
					FieldUI_AttachData.AttachToCamera(_instance);
					_instance.gameObject.SetActive(false);
				}
				return _instance;
			}
		}

		public void Show()
		{
			gameObject.SetActive(true);
			// SetFadeOut is called before FadeIn on every Show, so each fade starts from the state
			// SetFadeOut sets rather than from where the last one stopped.
			SetFadeOut();
			FadeIn();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
