using System.Collections;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The over-power guardian event: the vote under way, the votes left, and the way to the vote.
	/// </summary>
	public class UI_OpGuardian : PopupPanel
	{
		private static UI_OpGuardian _instance;
		public static UI_OpGuardian instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_OpGuardian", typeof(GameObject)));
					obj.name = "UI_OpGuardian";
					_instance = obj.GetComponent<UI_OpGuardian>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public ButtonControl btn_close;
		public ButtonControl btn_vote;
		public TextLabel txt_vote_count;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
			btn_vote.SetCallback(gameObject, "OnBtnVote");
		}

		/// <summary>
		/// The vote event the server last told of, while the server's clock is within it; else null.
		/// </summary>
		public static A.ScheduledEvent GetCurrentActiveOpVoteEvent()
		{
			A.ScheduledEvent vote_event = A.GameServerClient.GetInstance().SandBox_.OverPowerGuardian_Context_.VoteEvent;
			System.DateTime now = A.GameServerClient.GetInstance().ServerTime;
			if (vote_event == null || now < vote_event.start_date_ || now >= vote_event.end_date_)
			{
				return null;
			}
			return vote_event;
		}

		/// <summary>
		/// The options an over-power guardian gains, one line each (the game text of the stat ref);
		/// with_color keeps the lines' colour tags. Empty when the text has none.
		/// </summary>
		public static System.Collections.Generic.List<TextLabel.TextBlock> GetOpGuardianOptions(int over_power_stat_ref_id, bool with_color)
		{
			System.Collections.Generic.List<TextLabel.TextBlock> blocks = new System.Collections.Generic.List<TextLabel.TextBlock>();
			string[] lines = GarriNex.SandBox.RefGameText.GetDescLines(over_power_stat_ref_id);
			if (lines == null)
			{
				return blocks;
			}
			blocks.AddRange(TextLabel.MakeTextBlocks(string.Join("\n", lines), !with_color));
			return blocks;
		}

		public void Show()
		{
			if (gameObject.activeSelf)
			{
				return;
			}
			gameObject.SetActive(true);
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			FadeIn();
			BgManager.HideMainHud_Bottom();
			StartCoroutine(LoadVoteCount());
		}

		IEnumerator LoadVoteCount()
		{
			btn_vote.btn_enable = false;
			JsonDic recv = new JsonDic();
			yield return A.GameServerClient.GetInstance().KR_GetVoteableOverPowerGuardianCount(recv);
			if (recv.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(recv.GetString("result"));
				yield break;
			}
			RefreshVoteCountAndButtonState();
		}

		/// <summary>
		/// The votes left; the vote opens while there are some and the event runs.
		/// </summary>
		public void RefreshVoteCountAndButtonState()
		{
			int count = A.GameServerClient.GetInstance().SandBox_.OverPowerGuardian_Context_.VoteCount;
			txt_vote_count.SetText(MultiLangTable.GetString("OPGUARDIAN_VOTE_COUNT", count));
			btn_vote.btn_enable = count > 0 && GetCurrentActiveOpVoteEvent() != null;
		}

		public void Hide()
		{
			if (!gameObject.activeSelf)
			{
				return;
			}
			InputModule.LayerDown();
			BgManager.ShowMainHud_Bottom();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		void OnBtnVote(ButtonControl b)
		{
			UI_OpGuardianVote.instance.Show();
		}
	}
}
