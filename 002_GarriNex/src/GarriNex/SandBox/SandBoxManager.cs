using System.Collections;
using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The expedition screen's name for the one game server client A.GameServerClient and its session model
	/// (A.GameSession): the saved session (savesandbox), the screen tip (uiprocesstip) and the expedition's
	/// loads.
	/// </summary>
	public class SandBoxManager
	{
		private static SandBoxManager _instance;
		public static SandBoxManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SandBoxManager();
				}
				return _instance;
			}
		}

		public A.GameSession savesandbox
		{
			get { return A.GameServerClient.GetInstance().GetSession(); }
		}

		public A.GameSession uiprocesstip
		{
			get { return A.GameServerClient.GetInstance().GetSession(); }
		}

		// 원정 정보 갱신
		public IEnumerator RequestRefreshUserExpedition(JsonDic result)
		{
			return A.GameServerClient.GetInstance().load_user_expedition_req(result);
		}

		// 진행 중인 원정 보기
		public IEnumerator RequestGuardianExpeditionViewMyMissions(JsonDic result)
		{
			return A.GameServerClient.GetInstance().view_my_expedition_missions_req(result);
		}
	}
}
