using UnityEngine;
using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// ADX 트래킹 관제자. 싱글턴 MonoBehaviour입니다. 
	/// </summary>
	public class ADX_Control : MonoBehaviour
	{
		/// <summary>
		/// Backing field for the lazy singleton; it is filled only by PrepareSingleton, never by
		/// Awake.
		/// </summary>
		private static ADX_Control _instance;

		private static string APPKEY = "YOUR_ADX_APP_KEY";
		private static string CLIENTID = "YOUR_ADX_CLIENT_ID";
		private static string APPLIEITUNESID = "YOUR_ITUNES_APP_ID";
		
		void Awake()
		{
			// Keeps the tracker alive across scene loads so launch is reported once per process
			// rather than once per scene.
			DontDestroyOnLoad( gameObject );
		
			// The app-open report goes out before the "Launch" event, and both are sent when the
			// component first wakes up.
			AdXTracking.reportAppOpen ( APPKEY , CLIENTID, APPLIEITUNESID ) ;  //// appLauchEvent
			AdXTracking.SendAdXEvent( APPKEY , CLIENTID, "Launch", string.Empty, string.Empty ) ; // Unity Script에서 실행

			Debug.Log("ADX_Control Referral - " + AdXTracking.GetReferral());
		}
		

		public static ADX_Control instance 
		{
			get
			{
				PrepareSingleton();
				return _instance;
			}
		}
		
		public static void PrepareSingleton()
		{
			// Creates a bare GameObject carrying this component; its Awake then sends the launch
			// events, so the first access to instance is what reports the launch.
			if(null == _instance)
			{
				GameObject Prefab = new GameObject();
				_instance = Prefab.AddComponent<ADX_Control>();
			}
		}

		// Use this for initialization
		void Start () 
		{
		}
		
		// Update is called once per frame
		void Update () 
		{
		}


		public void WriteEvent_Login() {
			AdXTracking.SendAdXEvent( APPKEY , CLIENTID, "Login", string.Empty, string.Empty );
		}

		public void WriteEvent_Business(string item_code, int product_ref_id) {
			// The price is looked up by product_ref_id; item_code is not used in this event.
			double productPrice_in_USD = RefPurchaseInfo.GetInstance ().GetPrice (product_ref_id);

			// currency는 ISO 4217을 쓰면되고 http://en.wikipedia.org/wiki/ISO_4217#List_of_circulating_currencies
			AdXTracking.SendAdXEvent( APPKEY , CLIENTID, "Purchase", productPrice_in_USD.ToString("F2"), "USD" ) ;
		}
		
		// HELP. 영웅 선택(캐릭터 생성) 분석용 이벤트 트래킹.
		public void WriteEvent_HeroSelect() {
			AdXTracking.SendAdXEvent( APPKEY , CLIENTID, "HeroSelect", string.Empty, string.Empty ) ;
		}

		// HELP. 스테이지 관련 분석용 이벤트 트래킹.
		public void WriteEvent_StageClear(RefMap.RefMap_Record rmr) {
			if (rmr == null) {
				return;
			}

			// Only the first five stages of season 100100 floor 1, plus stages 5 and 10 of map
			// types 2 and 3, are reported. && binds tighter than ||, so each bracketed clause
			// stands alone.
			if ((rmr.season_id == 100100) && (rmr.floor == 1) && ( rmr.stage <= 5 )
				|| ( ( rmr.map_type == 2 || rmr.map_type == 3 ) && rmr.stage == 5 )
				|| ( ( rmr.map_type == 2 || rmr.map_type == 3 ) && rmr.stage == 10 )) {
				// The event name carries floor and stage, for example floor 1 stage 3 gives
				// "StageClear_1_3".
				AdXTracking.SendAdXEvent( APPKEY , CLIENTID, "StageClear_" + rmr.floor + "_" + rmr.stage, rmr.ref_id.ToString(), string.Empty ) ;
			}
		}

		/// <summary>
		/// HELP.  역시나 분석용,  업데이트 성공/실패 측정용으로 사용.
		/// </summary>
		public void WriteEvent_PatchStarted() {
			AdXTracking.SendAdXEvent( APPKEY , CLIENTID, "PatchStarted", string.Empty, string.Empty ) ;
		}

		// HELP.  역시나 분석용,  업데이트 성공/실패 측정용으로 사용.
		public void WriteEvent_PatchFinished() {
			AdXTracking.SendAdXEvent( APPKEY , CLIENTID, "PatchFinished", string.Empty, string.Empty ) ;
		}
	}
}
