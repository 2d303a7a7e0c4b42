using System.Collections;
using UnityEngine;
using TelteLor.Audio;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The main scene's control: the camera the screens attach to, the town and the HUD, and the
	/// selected character's model. A session with no character opens character creation first.
	/// </summary>
	public class MainControl : MonoBehaviour
	{
		public static MainControl instance;

		/// <summary>
		/// What the next scene change releases: this object, the camera (with every screen attached
		/// to it) and the town.
		/// </summary>
		public GameObject[] first_pass_release_objects;

		/// <summary>
		/// The key the client logs of this main scene visit carry.
		/// </summary>
		public string ks;

		Camera main_camera;
		PCModel char_model;
		GameObject leader_guardian_model;

		void Awake()
		{
			instance = this;
			ks = System.Guid.NewGuid().ToString("N");

			GameObject cam = new GameObject("MainCamera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 0f, -10f);
			main_camera = cam.AddComponent<Camera>();
			main_camera.orthographic = true;
			main_camera.orthographicSize = 5f;
			cam.AddComponent<MainUI_AttachData>();
			// The scene's pool, which its effects spawn from.
			gameObject.AddComponent<TelteLor.Scene.Pool>();
			first_pass_release_objects = new GameObject[] { gameObject, cam };
		}

		void Start()
		{
			SceneChangeHint hint = SceneChanger.base_instance != null ? SceneChanger.base_instance.hint : SceneChangeHint.None;
			if (A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter() == null)
			{
				UI_CreateChar.instance.Show();
				return;
			}
			Start_Main(hint);
		}

		/// <summary>
		/// The town on the section the hint names (the Pub after a pub battle, the Sky with the
		/// challenge's lobby after a challenge, else the Square; the stage map of the map fought
		/// after a battle left for the map), the HUD, the selected
		/// character's model and the leader guardian's on the Dock.
		/// </summary>
		public void Start_Main(SceneChangeHint hint)
		{
			if (BgManager.instance == null)
			{
				GameObject town = (GameObject)Instantiate(Resources.Load("ui/BgManager", typeof(GameObject)));
				town.name = "BgManager";
				first_pass_release_objects = new GameObject[] { first_pass_release_objects[0], first_pass_release_objects[1], town };
			}
			// The chat window stays over the scenes; the field hides it.
			if (UI_Chat.instance == null)
			{
				GameObject chat = (GameObject)Instantiate(Resources.Load("ui/UI_Chat", typeof(GameObject)));
				chat.name = "UI_Chat";
				DontDestroyOnLoad(chat);
			}
			UI_Chat.instance.gameObject.SetActive(true);
			BgManager.instance.ForceSwipe(hint == SceneChangeHint.MoveToMain_Pub ? SectionPos.Pub : hint == SceneChangeHint.MoveToMain_Challenge ? SectionPos.Sky : SectionPos.Square);

			if (char_model == null)
			{
				char_model = new GameObject("PC").AddComponent<PCModel>();
				char_model.transform.SetParent(BgManager.instance.transform, false);
			}
			char_model.char_data = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			char_model.Start_Stand();
			// 독의 리더 가디언 (말풍선과 함께)
			PrepareLeaderGuardianModel();

			UI_MoneyInfo.instance.Show();
			UI_MenuShortCut.instance.Show();
			BgManager.ShowMainHud();
			PlayMainBGM();

			// 퀘스트 진행
			UI_QuestProcess.instance.Check_n_Show();

			// 알림: 필드에서 예약한 이동 (죽음 화면의 팁) 은 마을의 알림이 한다
			UI_AffordanceNotification.instance.gameObject.SetActive(true);

			// HUD 가 여는 화면들 (InitSingleton 이 instance 를 둔다)
			if (UI_SubQuest.instance == null)
				LoadScreen("ui/UI_SubQuest");
			if (UI_Training.instance == null)
				LoadScreen("ui/UI_Training");

			// 신규 유저 출석 이벤트 (로그인 직후)
			if (hint == SceneChangeHint.MoveToMain_Login)
				UI_NewUserLoginEvent.Check_n_Show();

			// 맵으로 돌아옴: 방금 싸운 맵의 스테이지 맵
			if (hint == SceneChangeHint.MoveToMain_Map)
			{
				GarriNex.SandBox.RefMap.RefMap_Record map = A.GameServerClient.GetInstance().GetSession().GetBattleContext().map;
				UI_Stage_Normal.instance.Show(false);
				UI_Stage_Normal.instance.SetShowMap(map.season_id, map.floor);
			}

			// 챌린지에서 돌아옴: 챌린지 로비 (마을에서 열 때처럼, HUD 의 메뉴 없이)
			if (hint == SceneChangeHint.MoveToMain_Challenge)
			{
				BgManager.instance.EnterSection(SectionPos.Sky, BgManager.Step.Challenge);
				UI_NewChallenge.instance.Show();
			}

			// 펍의 대전에서 돌아옴: 그 대전의 화면 (라이벌, 또는 PvP 로비)
			if (hint == SceneChangeHint.MoveToMain_Pub)
			{
				UI_SelectPubBattle.instance.SetRedirection(A.GameServerClient.GetInstance().GetSession().GetBattleContext().battle_entry.mercenary_opponent != null ? UI_SelectPubBattle.Redirect_Mercenary : UI_SelectPubBattle.Redirect_Pvp);
				UI_SelectPubBattle.instance.Show();
			}

			// 튜토리얼 (씬 전환이 시작하는 부분)
			UI_Tutorial.instance.StartTutorial(hint);
		}

		/// <summary>
		/// A screen whose InitSingleton sets its instance: its view under the camera, set up.
		/// </summary>
		static void LoadScreen(string path)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load(path, typeof(GameObject)));
			obj.name = path.Substring(path.LastIndexOf('/') + 1);
			MainUI_AttachData.AttachToCamera(obj.transform);
			obj.SendMessage("InitSingleton");
		}

		public PCModel GetCharModel()
		{
			return char_model;
		}

		public void PlayMainBGM()
		{
			BGMModule.Play(Resources.Load<AudioClip>("audio_bgm/bgm_main"), true);
		}

		/// <summary>
		/// Places the model of the guardian in the first slot on the Dock, in place of the one
		/// there before.
		/// </summary>
		public void PrepareLeaderGuardianModel()
		{
			if (leader_guardian_model != null)
			{
				Destroy(leader_guardian_model);
			}
			A.GameSession user = A.GameServerClient.GetInstance().GetSession();
			if (user.guardian_slots == null || user.guardians == null)
			{
				return;
			}
			foreach (JsonDic slot in user.guardian_slots)
			{
				if (slot.GetInt("slot") != 1)
				{
					continue;
				}
				foreach (JsonDic guardian in user.guardians)
				{
					if (guardian.GetLong("guardian_uid") == slot.GetLong("guardian_uid"))
					{
						leader_guardian_model = (GameObject)Instantiate(Resources.Load("model/guardian_" + guardian.GetInt("ref_id"), typeof(GameObject)));
						leader_guardian_model.AddComponent<GuardianModel>();
						leader_guardian_model.SetActive(true);
						leader_guardian_model.transform.SetParent(BgManager.instance.GetSection(SectionPos.Dock), false);
						// 리더 가디언의 말풍선
						if (UI_GuardianSpeechTooltip.instance == null)
						{
							GameObject bubble = (GameObject)Instantiate(Resources.Load("ui/UI_GuardianSpeechTooltip", typeof(GameObject)));
							bubble.SendMessage("InitSingleton");
						}
						UI_GuardianSpeechTooltip.instance.ChangeTarget(leader_guardian_model.GetComponent<GuardianModel>());
						UI_GuardianSpeechTooltip.instance.Show();
					}
				}
			}
		}
	}
}
