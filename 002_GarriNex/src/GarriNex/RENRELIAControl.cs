using System.Collections;
using UnityEngine;
using EVDANO.Renrelia;

namespace GarriNex
{
	/// <summary>
	/// RENRELIA 플랫폼 관제자. 앱 오브젝트에 붙어 플랫폼 초기화와 로그인을 맡습니다.
	/// </summary>
	public class RENRELIAControl : MonoBehaviour, RENRELIACore.RENRELIALoginCB, RENRELIACore.RENRELIARequestMappingToAccountCB
	{
		public static RENRELIAControl instance;

		/// <summary>
		/// The last login's answer: null while the login runs or before it.
		/// </summary>
		private RENRELIAResult login_result;
		private bool is_playable;

		void Awake()
		{
			instance = this;
		}

		public static bool IsRealLaunchingZone()
		{
			return RENRELIAConfiguration.GetInstance().IsRealLaunchingZone();
		}

		/// <summary>
		/// Success only when the platform logged the member in and the game may be played.
		/// </summary>
		public bool IsLoginSuccess()
		{
			return login_result != null && login_result.IsSuccess() && is_playable;
		}

		/// <summary>
		/// Initialises the SDK with the plugin controller's inspector settings, then logs in as
		/// the device's member, and waits for the answer; a member logged in gets their profile
		/// loaded (SNSLocalUser).
		/// </summary>
		public IEnumerator InitAndLogin()
		{
			if (!RENRELIACore.CreateInstance())
			{
				Debug.LogError("RENRELIA init failed");
				yield break;
			}

			login_result = null;
			RENRELIACore.GetInstance().Login(false, this);
			while (login_result == null)
			{
				yield return null;
			}
			if (IsLoginSuccess())
			{
				yield return StartCoroutine(SNS.SNSLocalUser.Load());
			}
		}

		public void OnLogin(RENRELIAResult result, bool isPlayable)
		{
			login_result = result;
			is_playable = isPlayable;
			if (!result.IsSuccess())
			{
				Debug.LogError("RENRELIA login failed : " + result);
			}
			else if (!isPlayable)
			{
				Debug.LogError("RENRELIA login : the game is not playable now");
			}
		}

		/// <summary>
		/// Maps the logged-in member to the given account; the platform answers OnIdpIDMap.
		/// </summary>
		public void RemapToAccount(RENRELIACore.RENRELIAMappingType type)
		{
			RENRELIACore.GetInstance().RequestMappingToAccount(type, this);
		}

		public void OnIdpIDMap(RENRELIAResult result)
		{
			if (result.IsSuccess())
			{
				Debug.Log("RENRELIA mapping to account : " + RENRELIACore.GetInstance().GetLoginType());
			}
			else
			{
				Debug.LogError("RENRELIA mapping to account failed : " + result);
			}
		}
	}
}
