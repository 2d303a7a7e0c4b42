using System.Collections;
using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The expedition screen's name for the one game server client A.ahb and its session model
	/// (A.agv): the saved session (savesandbox), the screen tip (uiprocesstip) and the expedition's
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

		public A.agv savesandbox
		{
			get { return A.ahb.kxx().sws(); }
		}

		public A.agv uiprocesstip
		{
			get { return A.ahb.kxx().sws(); }
		}

		// 원정 정보 갱신
		public IEnumerator RequestRefreshUserExpedition(JsonDic result)
		{
			return A.ahb.kxx().tak(result);
		}

		// 진행 중인 원정 보기
		public IEnumerator RequestGuardianExpeditionViewMyMissions(JsonDic result)
		{
			return A.ahb.kxx().view_my_expedition_missions_req(result);
		}
	}
}
