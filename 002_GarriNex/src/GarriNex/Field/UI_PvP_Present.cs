using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The PVP presentation's name tag of the user (the user's name and the character's level),
	/// shown when the character's presentation reaches its PVP_SpawnUI event, gone after
	/// show_time.
	/// </summary>
	public class UI_PvP_Present : MonoBehaviour
	{
		static UI_PvP_Present _instance;

		public static UI_PvP_Present instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Create<UI_PvP_Present>("UI_PvP_Present");
				}
				return _instance;
			}
		}

		protected static T Create<T>(string name) where T : UI_PvP_Present
		{
			GameObject obj = GameObject.Instantiate(Resources.Load("field/" + name, typeof(GameObject))) as GameObject;
			obj.name = name;
			T panel = obj.GetComponent<T>();
			FieldUI_AttachData.AttachToCamera(panel);
			panel.gameObject.SetActive(false);
			return panel;
		}

		public TextLabel txt_name;
		public TextLabel txt_level;
		public float show_time = 1.5f;

		protected virtual PlayerCharacter GetCharacter()
		{
			return GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
		}

		protected virtual string GetName()
		{
			return GameServerClient.GetInstance().GetSession().nickname;
		}

		public void Show()
		{
			PlayerCharacter character = GetCharacter();
			txt_name.SetText(GetName());
			txt_level.SetText(MultiLangTable.GetString("PVP_PRESENT_LEVEL", character.GetLevel()));
			gameObject.SetActive(true);
			CancelInvoke("Hide");
			Invoke("Hide", show_time);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
