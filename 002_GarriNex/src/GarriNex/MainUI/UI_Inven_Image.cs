using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The bag over the HUD that a received item flies into: shown as it flies, hidden when it
	/// arrives (Unlock, the flight's callback).
	/// </summary>
	public class UI_Inven_Image : MonoBehaviour
	{
		private static UI_Inven_Image _instance;
		public static UI_Inven_Image instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Inven_Image", typeof(GameObject)));
					obj.name = "UI_Inven_Image";
					_instance = obj.GetComponent<UI_Inven_Image>();
					MainUI_AttachData.AttachToCamera(_instance);
					obj.SetActive(false);
				}
				return _instance;
			}
		}

		public MeshSprite board;
		// 날아오는 아이콘의 도착점
		public Transform target;

		public void Show()
		{
			gameObject.SetActive(true);
		}

		void Unlock()
		{
			gameObject.SetActive(false);
		}
	}
}
