using System.Collections;
using UnityEngine;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The challenge's boss panel: the boss, the user's best score (text_high_score) and grade, the
	/// tries left; the challenge button enters the challenge, the recharge button (while no try is
	/// left) buys the tries back.
	/// </summary>
	public class UI_Challenge_BossInfo : MonoBehaviour
	{
		public TextLabel text_boss_name;
		public TextLabel text_high_score;
		public TextLabel text_grade;
		public TextLabel text_count;
		public UI_LoadingIndicator ui_loading;
		public ButtonControl btn_challenge;
		public ButtonControl btn_recharge;

		public void Init()
		{
			btn_challenge.SetCallback(gameObject, "OnBtnChallenge");
			btn_recharge.SetCallback(gameObject, "OnBtnRecharge");
		}

		public void Show()
		{
			gameObject.SetActive(true);
			Refresh();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void SetLoading(bool loading)
		{
			ui_loading.gameObject.SetActive(loading);
			btn_challenge.btn_enable = !loading;
		}

		/// <summary>
		/// The challenge mode record the server gave last (GameSession.challenge_mode); nothing before one.
		/// </summary>
		public void Refresh()
		{
			A.GameSession session = A.GameServerClient.GetInstance().GetSession();
			JsonDic mode = session.challenge_mode;
			if (mode == null)
			{
				return;
			}
			text_boss_name.SetText(GarriNex.SandBox.RefGameText.GetName(mode.GetInt("challenge_mode_ref_id")));
			text_high_score.SetText(mode.GetInt("best_score").ToString());
			text_grade.SetText(mode.GetInt("grade").ToString());
			text_count.SetText(string.Format("{0}/{1}", mode.GetInt("count"), mode.GetInt("max_count")));
			btn_recharge.gameObject.SetActive(mode.GetInt("count") <= 0);
		}

		void OnBtnChallenge(ButtonControl b)
		{
			A.GameServerClient.GetInstance().StartCoroutine(A.GameServerClient.GetInstance().EnterChallenge());
		}

		void OnBtnRecharge(ButtonControl b)
		{
			StartCoroutine(Recharge());
		}

		IEnumerator Recharge()
		{
			JsonDic recv = new JsonDic();
			yield return A.GameServerClient.GetInstance().RechargeChallengeCount(recv);
			if (recv.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(recv.GetString("result"));
				yield break;
			}
			Refresh();
		}
	}
}
