/*
 * Runs the HUD's bottom menu as a singleton created on first use. InitSingleton binds each button
 * to its handler and starts the menu hidden, and Show and Hide only switch the object on and off.
 * Most handlers just open another singleton panel. The notice, package and expedition buttons
 * first make a server request and open their panel only when the result is "ok", showing the
 * common error popup otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor.UI;
using TelteLor.MiniJSON;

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
			// Each string is the name of a handler method of this class.
			btn_notice.SetCallback(gameObject, "OnBtnNotice");
			btn_guild.SetCallback(gameObject, "OnBtnGuild");
			btn_shop.SetCallback(gameObject, "OnBtnShop");
			btn_friend.SetCallback(gameObject, "OnBtnFriend");
			// The image notice panel is initialised by message at the same time as the menu.
			image_notice.SendMessage("InitSingleton");
			btn_op_guardian.SetCallback(gameObject, "OnBtnOpGuardian");
			btn_vip.SetCallback(gameObject, "OnBtnVip");
			btn_raid.SetCallback(gameObject, "OnBtnRaid");
			btn_inven.SetCallback(gameObject, "OnBtnInven");
			btn_goblin_shop.SetCallback(gameObject, "OnBtnGoblinShop");
			btn_sub_quest.SetCallback(gameObject, "OnBtnSubQuest");
			btn_training.SetCallback(gameObject, "OnBtnTraining");
			btn_mail.SetCallback(gameObject, "OnBtnMail");
			btn_package.SetCallback(gameObject, "OnBtnPackage");
			btn_expedition.SetCallback(gameObject, "OnBtnExpedition");
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// The notices: the server's list, each image notice shown in turn (one hidden for today is skipped).
		/// </summary>
		public ButtonControl btn_notice;
		public UI_ImageNotice image_notice;

		IEnumerator OnBtnNotice(ButtonControl b)
		{
			JsonDic result = new JsonDic();
			yield return A.GameServerClient.GetInstance().SendRequest("get_notice_list_req", new JsonDic(), result);
			if (result.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			// Each entry is cast to JsonDic and shown only after the previous notice's coroutine
			// has finished, so the notices appear one at a time.
			foreach (object notice in result.GetArray("notice_list"))
			{
				yield return StartCoroutine(image_notice.Show((JsonDic)notice));
			}
		}

		public ButtonControl btn_guild;

		void OnBtnGuild(ButtonControl b)
		{
			UI_Guild.instance.Show();
		}

		public ButtonControl btn_shop;

		void OnBtnShop(ButtonControl b)
		{
			UI_PremiumShop.instance.Show();
		}

		public ButtonControl btn_friend;

		void OnBtnFriend(ButtonControl b)
		{
			UI_FriendInfo.instance.Show();
		}

		void OnBtnOpGuardian(TelteLor.UI.ButtonControl b)
		{
			UI_OpGuardian.instance.Show();
		}

		public ButtonControl btn_vip;

		void OnBtnVip(ButtonControl b)
		{
			// The club panel's Show is a coroutine, and it runs on this menu's object.
			StartCoroutine(UI_PremiumClub.instance.Show());
		}

		public ButtonControl btn_raid;

		void OnBtnRaid(ButtonControl b)
		{
			UI_RaidBattle.instance.Show();
		}

		public ButtonControl btn_inven;

		void OnBtnInven(ButtonControl b)
		{
			UI_Inventory.instance.Show();
		}

		public ButtonControl btn_goblin_shop;

		void OnBtnGoblinShop(ButtonControl b)
		{
			UI_Shop.instance.Show();
		}

		/// <summary>
		/// The sub quests (missions and daily quests), over the town's Square.
		/// </summary>
		public ButtonControl btn_sub_quest;

		void OnBtnSubQuest(ButtonControl b)
		{
			// The town is swiped to the Square first, so the quest panel opens over it.
			BgManager.instance.ForceSwipe(SectionPos.Square);
			UI_SubQuest.instance.Show(false);
		}

		/// <summary>
		/// The training (skills and talents); it closes back to the town.
		/// </summary>
		public ButtonControl btn_training;

		void OnBtnTraining(ButtonControl b)
		{
			UI_Training.instance.Show();
		}

		public ButtonControl btn_mail;

		void OnBtnMail(ButtonControl b)
		{
			UI_Message.instance.Show();
		}

		/// <summary>
		/// The shop's 2+1 package set (its bundle), once the user's bought products are loaded.
		/// </summary>
		public ButtonControl btn_package;

		/// <summary>
		/// Fixed bundle id handed to the package set popup.
		/// </summary>
		const int PACKAGE_SET_BUNDLE_ID = 5003;

		IEnumerator OnBtnPackage(ButtonControl b)
		{
			JsonDic result = new JsonDic();
			// The user's products are reloaded from the server on every press, before the popup
			// opens.
			yield return A.GameServerClient.GetInstance().LoadUserProducts(result);
			if (result.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			GarriNex.Popup.UI_Popup_PackageSet.instance.ShowPackageGroups(PACKAGE_SET_BUNDLE_ID);
		}

		/// <summary>
		/// The guardian expedition: the user's expedition loaded, then its map.
		/// </summary>
		public ButtonControl btn_expedition;

		IEnumerator OnBtnExpedition(ButtonControl b)
		{
			JsonDic result = new JsonDic();
			// The user's expedition is refreshed through SandBoxManager first, so the map opens on
			// data loaded at this press.
			yield return GarriNex.SandBox.SandBoxManager.instance.RequestRefreshUserExpedition(result);
			if (result.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			UI_Expedition.instance.Show();
		}
	}
}
