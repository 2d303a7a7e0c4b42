using System.Collections;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The raid's screen (from the town's menu, and again from the field after a raid fight):
	/// the raid's boss and what the user's raids took off its monsters (the server's raid info);
	/// the enter button goes into the raid (GameServerClient.EnterRaid, alone), which hides the screen.
	/// </summary>
	public class UI_RaidBattle : PopupPanel
	{
		private static UI_RaidBattle _instance;
		public static UI_RaidBattle instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_RaidBattle", typeof(GameObject)));
					obj.name = "UI_RaidBattle";
					_instance = obj.GetComponent<UI_RaidBattle>();
					if (MainControl.instance != null)
					{
						MainUI_AttachData.AttachToCamera(_instance);
					}
					else
					{
						GarriNex.Field.FieldUI_AttachData.AttachToCamera(_instance);
					}
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public ButtonControl btn_close;
		public ButtonControl btn_enter;
		public TextLabel text_boss_name;
		public TextLabel[] text_hp_dealt;

		private GarriNex.SandBox.RefMap.RefMap_Record raid_map;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
			btn_enter.SetCallback(gameObject, "OnBtnEnter");
		}

		public void Show()
		{
			if (gameObject.activeSelf)
			{
				return;
			}
			gameObject.SetActive(true);
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			FadeIn();
			StartCoroutine(LoadRaidInfo());
		}

		/// <summary>
		/// The enter button waits for the raid's map.
		/// </summary>
		IEnumerator LoadRaidInfo()
		{
			btn_enter.btn_enable = false;
			JsonDic recv = new JsonDic();
			yield return A.GameServerClient.GetInstance().LoadRaidInfo(recv);
			if (recv.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(recv.GetString("result"));
				yield break;
			}
			raid_map = GarriNex.SandBox.RefMap.GetInstance().GetMap(recv.GetInt("map_ref_id"));
			text_boss_name.SetText(GarriNex.SandBox.RefGameText.GetName(raid_map.monster_ref_id));
			System.Collections.Generic.List<object> hp_dealt = recv.GetArray("hp_dealt");
			for (int i = 0; i < text_hp_dealt.Length && i < hp_dealt.Count; i++)
			{
				text_hp_dealt[i].SetText(System.Convert.ToInt32(hp_dealt[i]).ToString());
			}
			btn_enter.btn_enable = true;
		}

		public void Hide()
		{
			if (!gameObject.activeSelf)
			{
				return;
			}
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

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		void OnBtnEnter(ButtonControl b)
		{
			A.GameServerClient.GetInstance().StartCoroutine(A.GameServerClient.GetInstance().EnterRaid(null, null, raid_map));
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
