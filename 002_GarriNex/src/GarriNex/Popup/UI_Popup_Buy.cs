using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.Popup
{
	/// <summary>
	/// Asks to pay (or be paid) for one thing: what it is, its price, OK and cancel. OK sends the
	/// request of its kind; a refusal is shown with the common error popup.
	/// </summary>
	public class UI_Popup_Buy : PopupPanel
	{
		public enum MsgBoxType
		{
			SellItem,
			ExpandInventory,
			Decompose,
			ExpandDecompose,
			GoblinShopRefresh,
			LearnActiveSkill,
			ResetPassiveSkills,
			GoblinShopOpenSlot,
		}

		private static UI_Popup_Buy _instance;
		public static UI_Popup_Buy instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_Buy", typeof(GameObject)));
					obj.name = "UI_Popup_Buy";
					_instance = obj.GetComponent<UI_Popup_Buy>();
					MainUI.MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_title;
		public TextLabel txt_message;
		public TextLabel txt_price;
		public ButtonControl btn_ok;
		public ButtonControl btn_cancel;

		MsgBoxType msg_type;
		long item_uid;
		// 상점 슬롯을 열 때의 슬롯
		short shop_slot;
		// Whether this popup holds the input layer it raised (it stays active while it fades out).
		bool holds_layer;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_ok.SetCallback(gameObject, "OnBtnOK");
			btn_cancel.SetCallback(gameObject, "OnBtnCancel");
		}

		void Open(MsgBoxType type, long uid, string title, string message, long price)
		{
			msg_type = type;
			item_uid = uid;
			txt_title.SetText(title);
			txt_message.SetText(message);
			txt_price.SetText(price.ToString("N0"));
			if (!holds_layer)
			{
				InputModule.LayerUp();
			}
			holds_layer = true;
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		void Close()
		{
			if (holds_layer)
			{
				InputModule.LayerDown();
			}
			holds_layer = false;
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}

		void OnBtnCancel(ButtonControl b)
		{
			Close();
		}

		IEnumerator OnBtnOK(ButtonControl b)
		{
			// The input layer is raised for the length of the server request, so OK runs once.
			InputModule.LayerUp();
			JsonDic result = new JsonDic();
			switch (msg_type)
			{
			case MsgBoxType.SellItem:
				yield return GameServerClient.GetInstance().SellItem(item_uid, 1, result);
				break;
			case MsgBoxType.ExpandInventory:
				yield return GameServerClient.GetInstance().ExpandInventory(result);
				break;
			case MsgBoxType.Decompose:
				yield return GameServerClient.GetInstance().DecomposeNowComplete(item_uid, result);
				break;
			case MsgBoxType.ExpandDecompose:
				yield return GameServerClient.GetInstance().ExpandDecomposeSlot(result);
				break;
			case MsgBoxType.GoblinShopRefresh:
				yield return GameServerClient.GetInstance().RefreshGoblinShop((byte)item_uid, result);
				break;
			case MsgBoxType.LearnActiveSkill:
				yield return GameServerClient.GetInstance().learn_skill_active_req(GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetPcUid(), learn_skill_ref_id, result);
				break;
			case MsgBoxType.ResetPassiveSkills:
				yield return GameServerClient.GetInstance().reset_passive_skill_req(GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetPcUid(), result);
				break;
			case MsgBoxType.GoblinShopOpenSlot:
				yield return GameServerClient.GetInstance().OpenGoblinShopSlot((byte)item_uid, shop_slot, result);
				break;
			}
			InputModule.LayerDown();
			Close();
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
			}
		}

		/// <summary>
		/// Sells one item (equipment and runes don't stack) for its price in gold.
		/// </summary>
		public static void Spawn_SellEquipItem(GameItem item)
		{
			instance.Open(MsgBoxType.SellItem, item.GetItemUid(), MultiLangTable.GetString("POPUP_TITLE_SELL"), MultiLangTable.GetString("POPUP_SELL_ITEM", item.GetName()), item.GetItemData().sell_price);
		}

		public static void Spawn_SellRuneItem(GameItem item)
		{
			Spawn_SellEquipItem(item);
		}

		// 인벤토리 확장 (캐시)
		public static void Spawn_ExpandInventory()
		{
			instance.Open(MsgBoxType.ExpandInventory, 0, MultiLangTable.GetString("POPUP_TITLE_BUY"), MultiLangTable.GetString("POPUP_EXPAND_INVENTORY", GameConstants.GetInstance().GetInt("inventory_expand_step")), GameConstants.GetInstance().GetInt("inventory_expand_cost"));
		}

		/// <summary>
		/// Finishes a timed job now for the cash given ("ruby"); "item_uid" names the job's item.
		/// </summary>
		public static void Spawn_BuyNowComplete(MsgBoxType type, Dictionary<string, long> info)
		{
			instance.Open(type, info["item_uid"], MultiLangTable.GetString("POPUP_TITLE_BUY"), MultiLangTable.GetString("POPUP_NOW_COMPLETE"), info["ruby"]);
		}

		// 분해 슬롯 확장: 다음 슬롯 번호 × 요금 (캐시)
		public static void Spawn_ExpandDecomposeBtn()
		{
			int next = GameServerClient.GetInstance().GetSession().GetDecomposeSlotCount() + 1;
			instance.Open(MsgBoxType.ExpandDecompose, 0, MultiLangTable.GetString("POPUP_TITLE_BUY"), MultiLangTable.GetString("POPUP_EXPAND_DECOMPOSE_SLOT", next), GameConstants.GetInstance().GetInt("increasing_fee_of_max_decomposing_slot_count") * next);
		}

		// 고블린 상점 새로 고침: 다음 횟수의 캐시
		public static void Spawn_GoblinShopRefresh(byte shop_type)
		{
			int next = GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetGoblinShops().GetShop(shop_type).refresh_count + 1;
			SandBox.RefGoblinShopRefresh.RefGoblinShopRefresh_Record cost = SandBox.RefGoblinShopRefresh.GetInstance().GetRefData(shop_type, next);
			instance.Open(MsgBoxType.GoblinShopRefresh, shop_type, MultiLangTable.GetString("POPUP_TITLE_BUY"), MultiLangTable.GetString("POPUP_GOBLIN_SHOP_REFRESH"), cost.price);
		}

		int learn_skill_ref_id;

		/// <summary>
		/// The skill's next level for skill points (one a level); skill_stone_uid names the stone
		/// item the skill book was opened with.
		/// </summary>
		public static void Spawn_LearnActiveSkill(int count, skill_active_data skill, long skill_stone_uid)
		{
			instance.learn_skill_ref_id = skill.GetSkillId();
			instance.Open(MsgBoxType.LearnActiveSkill, skill_stone_uid, MultiLangTable.GetString("POPUP_TITLE_LEARN_SKILL"), MultiLangTable.GetString("POPUP_LEARN_ACTIVE_SKILL", skill.GetName(), skill.GetLevel() + count), count);
		}

		// 특성(패시브 스킬) 포인트 초기화 (캐시)
		public static void Spawn_ResetPassiveSkills()
		{
			instance.Open(MsgBoxType.ResetPassiveSkills, 0, MultiLangTable.GetString("POPUP_TITLE_BUY"), MultiLangTable.GetString("POPUP_RESET_PASSIVE_SKILLS"), GameConstants.GetInstance().GetInt("passive_skill_reset_cash"));
		}

		// 고블린 상점의 잠긴 슬롯 열기 (캐시)
		public static void Spawn_GoblinShopOpenSlot(byte shop_type, short slot, int shop_group_id)
		{
			instance.shop_slot = slot;
			instance.Open(MsgBoxType.GoblinShopOpenSlot, shop_type, MultiLangTable.GetString("POPUP_TITLE_BUY"), MultiLangTable.GetString("POPUP_GOBLIN_SHOP_OPEN_SLOT", slot), GameConstants.GetInstance().GetInt("goblin_shop_open_slot_cost"));
		}
	}
}
