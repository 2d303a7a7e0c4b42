using UnityEngine;
using System.Collections.Generic;
using TelteLor.UI;
using TelteLor.MiniJSON;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The battle's result: the gold and experience won (as the server gave them on the win), the
	/// level reached (a challenge's result in its own panel), the marks of an expedition found and a new package; then the way on: the
	/// town, the map, or the same battle again.
	/// </summary>
	public partial class UI_BattleResult : PopupPanel
	{
		static UI_BattleResult _instance;

		public TextLabel txt_title;
		public UI_BattleResult_Normal result_normal;
		public UI_BattleResult_Challenge result_challenge;
		public UI_BattleResult_Rival result_rival;
		public Transform expedition_mark;
		public Transform new_package_mark;
		public Transform intruded_mark;
		public ButtonControl btn_town;
		public ButtonControl btn_map;
		public ButtonControl btn_retry;

		public static UI_BattleResult instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("field/UI_BattleResult", typeof(GameObject))) as GameObject;
					obj.name = "UI_BattleResult";
					_instance = obj.GetComponent<UI_BattleResult>();
					FieldUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		// 보상 상자에서 날아와 자리 잡는 보상 슬롯들 (라이벌 전 결과)
		List<GarriNex.MainUI.UI_Booties_Item> booties_slots = new List<GarriNex.MainUI.UI_Booties_Item>();

		public GarriNex.MainUI.UI_Booties_Item[] BootiesSlots
		{
			get { return booties_slots.ToArray(); }
		}

		public void ClearBootiesSlot()
		{
			booties_slots.Clear();
		}

		public void AddBootiesSlot(GarriNex.MainUI.UI_Booties_Item slot)
		{
			booties_slots.Add(slot);
		}

		public static bool IsCreated()
		{
			return _instance != null;
		}

		public void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_town.SetCallback(gameObject, "OnBtnTown");
			btn_map.SetCallback(gameObject, "OnBtnMap");
			btn_retry.SetCallback(gameObject, "OnBtnRetry");
		}

		/// <summary>
		/// Shows the result; intruded 1 marks a unique monster that broke into the stage.
		/// </summary>
		public void Show(int intruded)
		{
			// A challenge given up is lost.
			txt_title.SetText(MultiLangTable.GetString(FieldControl.instance.GetBattleContext().bool_1 ? "BATTLE_RESULT_WIN" : "BATTLE_RESULT_LOSE"));
			result_normal.Setup(GameServerClient.GetInstance().GetSession().battle_result);
			// A challenge shows its own result (result_challenge.SetRewardInfo) in place of the stage's.
			bool challenge = GameServerClient.GetInstance().GetSession().GetBattleContext().game_mode == OfflineGameMode.Challenge;
			result_normal.gameObject.SetActive(!challenge);
			result_challenge.gameObject.SetActive(challenge);
			result_rival.gameObject.SetActive(false);
			intruded_mark.gameObject.SetActive(intruded == 1);
			gameObject.SetActive(true);
			FadeIn();
		}

		/// <summary>
		/// A rival battle's result: its own panel (the speeches, the reward box, its buttons to
		/// the Pub and the town) in place of the stage's and its buttons.
		/// </summary>
		public void ShowRival()
		{
			result_normal.gameObject.SetActive(false);
			result_challenge.gameObject.SetActive(false);
			btn_town.gameObject.SetActive(false);
			btn_map.gameObject.SetActive(false);
			btn_retry.gameObject.SetActive(false);
			intruded_mark.gameObject.SetActive(false);
			result_rival.gameObject.SetActive(true);
			// The reward box's slots fly to the result's slots and each tells the rival panel.
			result_rival.show_box.move_to_param.callback_obj = result_rival.gameObject;
			gameObject.SetActive(true);
			result_rival.Setup();
			FadeIn();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void SetExpeditionInfo(int found)
		{
			expedition_mark.gameObject.SetActive(found != 0);
		}

		public void SetNewPackageShop(int package_id)
		{
			new_package_mark.gameObject.SetActive(package_id != 0);
		}

		void OnBtnTown(ButtonControl b)
		{
			End(FieldControl.EndBattleType.Town);
		}

		void OnBtnMap(ButtonControl b)
		{
			End(FieldControl.EndBattleType.Map);
		}

		void OnBtnRetry(ButtonControl b)
		{
			End(FieldControl.EndBattleType.Replay);
		}

		/// <summary>
		/// A replay's entry hides the result once the server takes it (GameServerClient.EnterStage); a refused
		/// one leaves it.
		/// </summary>
		void End(FieldControl.EndBattleType type)
		{
			if (type != FieldControl.EndBattleType.Replay)
			{
				Hide();
			}
			FieldControl.instance.StartCoroutine(FieldControl.instance._End_EndBattle(type));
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
