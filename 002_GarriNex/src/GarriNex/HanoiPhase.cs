using System;
using System.Collections;
using UnityEngine;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The rival and PvP screens' game phase: their game data, the server's clock and their
	/// requests on the one game server client (A.GameServerClient).
	/// </summary>
	public class HanoiPhase : MonoBehaviour
	{
		static HanoiPhase _instance;
		public static HanoiPhase instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("HanoiPhase");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<HanoiPhase>();
				}
				return _instance;
			}
		}

		GD_GAME_DATA game_data = new GD_GAME_DATA();

		// 서버 시각: 마지막으로 받은 서버 시각에 그 뒤로 흐른 시간을 더한다
		DateTime base_server_time;
		float base_realtime = -1f;

		public GD_GAME_DATA GetGameData()
		{
			return game_data;
		}

		public DateTime ServerTime
		{
			get
			{
				if (base_realtime < 0f)
				{
					SetServerTime(A.GameServerClient.GetInstance().GetSession().server_time);
				}
				return base_server_time.AddSeconds(Time.realtimeSinceStartup - base_realtime);
			}
		}

		void SetServerTime(DateTime server_time)
		{
			base_server_time = server_time;
			base_realtime = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// The user's character.
		/// </summary>
		public A.PlayerCharacter AccountData
		{
			get { return GarriNex.MainUI.MainControl.instance.GetCharModel().char_data; }
		}

		/// <summary>
		/// Sends the request; on "ok" its response is read into the game data.
		/// </summary>
		public IEnumerator SendReq<T>(GA_Request request, JsonDic result) where T : GA_Response, new()
		{
			yield return A.GameServerClient.GetInstance().SendRequest(request.ReqName, request.MakeSend(), result);
			if (result.GetString("result") != "ok")
			{
				yield break;
			}
			if (result.ContainsKey("server_time"))
			{
				SetServerTime(DateTime.Parse(result.GetString("server_time")));
			}
			new T().Apply(result, game_data);
		}
	}
}
