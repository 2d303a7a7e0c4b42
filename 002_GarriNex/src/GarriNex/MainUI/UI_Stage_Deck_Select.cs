using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.SandBox;
using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The team pick before a stage: the stage, its energy cost, the character and the guardians
	/// of its deck (slot set 1); the start button enters the stage on the server (GameServerClient.EnterStage),
	/// which brings the field. Before a PvP battle: the rp a match costs; the start button takes
	/// the opponent from the server and enters the arena (GameServerClient.EnterPvp); before a rival battle it
	/// enters the arena against the rival (GameServerClient.EnterRival).
	/// </summary>
	public partial class UI_Stage_Deck_Select : PopupPanel
	{
		static UI_Stage_Deck_Select _instance;

		public TextLabel txt_stage;
		public TextLabel txt_energy;
		public TextLabel txt_pc;
		public TextLabel[] txt_guardians;
		public ButtonControl btn_start;
		public ButtonControl btn_close;

		public OfflineGameMode battle_mode;
		protected RefMap.RefMap_Record map;
		protected List<Guardian> deck = new List<Guardian>();
		protected int result_value;
		protected string pvp_account_id;
		protected string pvp_account_type;

		public static UI_Stage_Deck_Select instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Stage_Deck_Select", typeof(GameObject)));
					obj.name = "UI_Stage_Deck_Select";
					_instance = obj.GetComponent<UI_Stage_Deck_Select>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_start.SetCallback(gameObject, "OnBtnStart");
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		/// <summary>
		/// The character being played.
		/// </summary>
		public static PlayerCharacter GetPCData()
		{
			return GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
		}

		public void Show(RefMap.RefMap_Record map, OfflineGameMode mode)
		{
			this.map = map;
			battle_mode = mode;
			rival = null;
			result_value = 0;
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			SetupMyDeckInfo();
			SetupUIState();
			SetupDeckBoard();
			SetupMonsterDeck();
			StartCoroutine(SetupFriendBoard());
			FadeIn();
		}

		/// <summary>
		/// The pick before a PvP battle (protocol PVP) against the player named (a revenge), or
		/// against one the server matches when the id is empty.
		/// </summary>
		public void ShowPvpBattle(DS.NetworkProtocol protocol, string opponent_account_id, string opponent_account_type)
		{
			pvp_account_id = opponent_account_id;
			pvp_account_type = opponent_account_type;
			Show(null, OfflineGameMode.PVP);
		}

		public void Hide()
		{
			if (gameObject.activeSelf)
			{
				InputModule.LayerDown();
			}
			gameObject.SetActive(false);
		}

		/// <summary>
		/// The deck: the guardians of the character's slot set 1, found among the user's
		/// guardians by uid.
		/// </summary>
		public void SetupMyDeckInfo()
		{
			deck.Clear();
			GameSession session = GameServerClient.GetInstance().GetSession();
			foreach (long uid in GetPCData().GetSlotSets().GetGuardianSlot(1))
			{
				if (session.guardians == null)
				{
					break;
				}
				foreach (JsonDic g in session.guardians)
				{
					if (g.GetLong("guardian_uid") == uid)
					{
						Guardian guardian = new Guardian();
						guardian.Parse(g);
						deck.Add(guardian);
						break;
					}
				}
			}
		}

		public void SetupUIState()
		{
			PlayerCharacter pc = GetPCData();
			if (battle_mode == OfflineGameMode.PVP)
			{
				txt_stage.SetText(string.Empty);
				txt_energy.SetText(string.Format("{0}/{1}", DS.GameConfig.GetInstance().get_exist("pvp_rp_to_match"), pc.rp));
			}
			else
			{
				txt_stage.SetText(string.Format("{0}-{1}", map.floor, map.stage));
				txt_energy.SetText(string.Format("{0}/{1}", map.play_energy, pc.energy));
			}
			txt_pc.SetText(string.Format("Lv.{0}", pc.GetLevel()));
			for (int i = 0; i < txt_guardians.Length; ++i)
			{
				txt_guardians[i].SetText(i < deck.Count ? deck[i].GetName() : string.Empty);
			}
		}

		/// <summary>
		/// The map's enter conditions of a kind (RefMapEnterCondition); null when it has none.
		/// </summary>
		public List<int> GetEnterCondition(int condition_type)
		{
			return map == null ? null : RefMapEnterCondition.GetInstance().GetCondition(map.ref_id, condition_type);
		}

		/// <summary>
		/// The instant clear's answer: 0 done, -1 refused.
		/// </summary>
		public void SetResultValue(int value)
		{
			result_value = value;
		}

		/// <summary>
		/// The battle's sides are the character with its deck; the stage is entered with the friend whose
		/// guardian the deck holds, else alone.
		/// </summary>
		void OnBtnStart(ButtonControl b)
		{
			// A PvP or rival battle is refused here, the pick left open, with less rp than it shows.
			if (battle_mode == OfflineGameMode.PVP && GetPCData().rp < DS.GameConfig.GetInstance().get_exist("pvp_rp_to_match"))
			{
				GarriNex.Popup.UI_Popup.Spawn_NotEnoughEnergy();
				return;
			}
			if (rival != null)
			{
				Hide();
				if (UI_Rival.IsShowed())
				{
					UI_Rival.instance.Hide();
				}
				GameServerClient.GetInstance().EnterRival(rival, new List<Guardian>(deck), RefMap.GetInstance().GetMap(HanoiPhase.instance.GetGameData().GetMercenaryInfo().map_ref_id));
				return;
			}
			if (battle_mode == OfflineGameMode.PVP)
			{
				StartCoroutine(StartPvp());
				return;
			}
			PlayerCharacter pc = GetPCData();
			GameServerClient.GetInstance().GetSession().GetBattleContext().battle_record.Begin(new BattleSide(pc, new List<Guardian>(deck)), null);
			Hide();
			FriendGuardians.FriendGuardian friend = GetFriendGuardianInDeck();
			GameServerClient.GetInstance().StartCoroutine(GameServerClient.GetInstance().EnterStage(friend, friend != null ? GarriNex.UserManager.Instance.GetFriend(friend.indigenous_character_id) : null, map, false));
		}

		/// <summary>
		/// The opponent is matched (the one named, or the server's pick); the lobby keeps it for
		/// the field, its ready screen shows both sides, and the arena is entered with the deck
		/// unless the ready screen's back was taken (it closes the pick, which stops this).
		/// </summary>
		IEnumerator StartPvp()
		{
			InputModule.LayerUp();
			JsonDic json = new JsonDic();
			yield return DS.GameServer.GetInstance().d_pvp_match(pvp_account_id, pvp_account_type, json);
			InputModule.LayerDown();
			if (json.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonAlert(json.GetString("result"));
				yield break;
			}
			GarriNex.Field.AVA_PVPGateway gateway = new GarriNex.Field.AVA_PVPGateway(json.GetDic("opponent"));
			UI_PvP.instance.SetNextGateway(gateway);
			if (UI_PvP.IsVisible())
			{
				// The lobby's ready screen shows the two sides before the arena.
				yield return StartCoroutine(UI_PvP_Ready.instance.Show(gateway.pc));
				UI_PvP_Ready.instance.Hide();
			}
			Hide();
			if (UI_PvP.IsVisible())
			{
				UI_PvP.instance.Hide();
			}
			GameServerClient.GetInstance().EnterPvp(gateway, new List<Guardian>(deck), RefMap.GetInstance().GetMap(json.GetInt("map_ref_id")));
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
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
