using System.Collections;
using UnityEngine;
using GarriNex.SandBox;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// 앱 관제자. 부트 씬에 놓이는 싱글턴 MonoBehaviour입니다. 
	/// </summary>
	public class AppControl : MonoBehaviour, RENRELIAMemberDataStorage.RENRELIASaveMemberDataCB
	{
		/// <summary>
		/// Set by Awake; null until the boot object (or PrepareSingleton) has made one.
		/// </summary>
		public static AppControl instance;

		void Awake()
		{
			// The boot object lives for the whole process; a second one (a scene that holds its
			// own copy) gives way to the first.
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}
			instance = this;
			DontDestroyOnLoad(gameObject);
			gameObject.AddComponent<RENRELIAControl>();
			// The ad tracker reports the app's open once per process.
			ADX_Control.PrepareSingleton();
			// The assets (effects, models) the scenes spawn; the cache keeps its files plain.
			TelteLor.Scene.AssetManager.PrepareSingleton(string.Empty);
		}

		/// <summary>
		/// Boot: platform init and login, then the data tables.
		/// </summary>
		IEnumerator Start()
		{
			yield return StartCoroutine(RENRELIAControl.instance.InitAndLogin());
			if (IsPlatformLoginSuccess())
			{
				Debug.Log("Platform login : member " + RENRELIACore.GetInstance().GetMemberNo() + " (" + RENRELIACore.GetInstance().GetLoginType() + ")");
				LoadRefData();
				yield return StartCoroutine(LoginGameServer());
			}
		}

		void LoadRefData()
		{
			RefData ref_data = RefData.GetInstance();
			ref_data.LoadAll();
			Debug.Log("Data tables : " + ref_data.GetTableCount() + " tables, " + ref_data.GetRowCount() + " rows");
		}

		public bool IsPlatformLoginSuccess()
		{
			return RENRELIAControl.instance != null && RENRELIAControl.instance.IsLoginSuccess();
		}

		/// <summary>
		/// The store the game is sold through, from the market code the platform is set up with.
		/// </summary>
		public MarketType GetMarketType()
		{
			switch(EVDANO.Renrelia.RENRELIAConfiguration.MarketCode)
			{
			case "GOOGLE":
				return MarketType.PlayGoogle;
			case "APPLE":
				return MarketType.AppStore;
			case "TSTORE":
				return MarketType.TStore;
			}
			return MarketType.None;
		}

		/// <summary>
		/// The global build launches in the Japanese or American zone; the Korean build in the
		/// Korean ones.
		/// </summary>
		public bool IsGlobalVersion()
		{
			switch(EVDANO.Renrelia.RENRELIAConfiguration.LaunchingZone)
			{
			case EVDANO.Renrelia.RENRELIALaunchingZoneType.ALPHA_JP:
			case EVDANO.Renrelia.RENRELIALaunchingZoneType.ALPHA_US:
			case EVDANO.Renrelia.RENRELIALaunchingZoneType.REAL_JP:
			case EVDANO.Renrelia.RENRELIALaunchingZoneType.REAL_US:
				return true;
			}
			return false;
		}

		/// <summary>
		/// Set when the game server login chain reached its end with a character.
		/// </summary>
		private bool server_login_result;

		public bool IsServerLoginSuccess()
		{
			return server_login_result;
		}

		/// <summary>
		/// The game server login, as the editor's dev login sends it, as the platform member, at the
		/// game server address the platform gives.
		/// </summary>
		IEnumerator LoginGameServer()
		{
			server_login_result = false;
			A.GameServerClient server = A.GameServerClient.GetInstance();
			server.SetServerAddress(RENRELIACore.GetInstance().GetServiceProperties().GetServerAddress(RENRELIAServiceProperties.RENRELIAServerName.RENRELIA_SERVERNAME_GAMESVR));

			JsonDic result = new JsonDic();
			yield return server.login_req(RENRELIACore.GetInstance().GetMemberNo().ToString(), "android", "RENRELIA_UID", 0, result);
			if (result.GetString("result") != "ok")
			{
				server.ReportError(result.GetString("result"));
				yield break;
			}

			// Each step's accepted answers are those the dev login accepts.
			IEnumerator[] steps = { server.load_server_info_req(result, null, false, false), server.load_user_req(result), server.load_user_achievement_req(result), server.load_user_new_challenge_mode_req(result), server.load_user_ingame_friend_req(result), server.load_user_vip_req(result), server.load_user_sub_quest_req(result), server.load_user_pc_req(result), server.load_user_quest_main_req(result), server.load_user_stage_req(result) };
			string[][] accepted = { new[] { "ok" }, new[] { "ok", "created" }, new[] { "ok" }, null, new[] { "ok", "created" }, new[] { "ok", "no data" }, new[] { "ok" }, new[] { "ok", "created" }, new[] { "ok" }, new[] { "ok" } };
			for (int i = 0; i < steps.Length; i++)
			{
				result.Clear();
				yield return steps[i];
				if (accepted[i] != null && System.Array.IndexOf(accepted[i], result.GetString("result")) < 0)
				{
					server.ReportError(result.GetString("result"));
					yield break;
				}
			}

			// An account with no character yet logs in without one; the main scene opens character
			// creation.
			A.GameSession user_data = server.GetSession();
			if (user_data.pcs.Count > 0)
			{
				result.Clear();
				yield return server.load_user_guardian_req(result, null);

				result.Clear();
				yield return server.load_user_last_pc_req(result);
				if (result.GetString("result") != "ok")
				{
					server.ReportError(result.GetString("result"));
					yield break;
				}

				// The login event's day (once a day; its pop-up shows after the main scene opens).
				result.Clear();
				yield return GarriNex.Net.NetControl.instance.req_ReqDailyEventAttendanceReward(result);
			}

			server_login_result = true;
			ADX_Control.instance.WriteEvent_Login();
			GoogleGame_Achievements.Process_Achievements();
			Debug.Log("Game server login : account " + user_data.account_id + ":" + user_data.account_type + " (user " + user_data.user_uid + "), " + (user_data.GetCurrentCharacter() != null ? "character " + user_data.GetCurrentCharacter().GetPcUid() + " level " + user_data.GetCurrentCharacter().GetLevel() : "no character"));
			EnterToMain.Spawn(null, 0, SceneChangeHint.MoveToMain_Login);
		}

		/// <summary>
		/// Keeps the user's game info (nickname, class, level) in the platform's member data.
		/// </summary>
		public void set_user_info(GarriNex.Net.SetUserInfoPayload data)
		{
			RENRELIAMemberDataStorage.SaveMemberData(data.ToDictionary(), this);
		}

		public void OnMemberDataSave(RENRELIAResult result)
		{
			if (!result.IsSuccess())
			{
				Debug.LogError("member data save failed : " + result);
			}
		}

		/// <summary>
		/// The invitation of SNS friends to the game: the platform's view of the member's SNS
		/// follows ("social.follow").
		/// </summary>
		public void SpawnFacebookInviteUI()
		{
			RENRELIAUiUri uri = RENRELIAUiFactory.GetUiUri("social.follow");
			if (uri != null)
				RENRELIAUiLauncher.GetInstance().Launch(uri);
		}

		/// <summary>
		/// Makes the app object when a scene starts without the boot scene before it.
		/// </summary>
		public static void PrepareSingleton()
		{
			if (null == instance)
			{
				GameObject go = new GameObject("AppControl");
				go.AddComponent<AppControl>();
			}
		}

		/// <summary>
		/// The app's own Android side: the game's activity, which holds what the app set up on the
		/// device (its Google API client).
		/// </summary>
		public static AndroidJavaObject GetPlugin()
		{
			AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			return player.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
}
