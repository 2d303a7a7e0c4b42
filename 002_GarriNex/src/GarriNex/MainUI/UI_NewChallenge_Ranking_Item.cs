/*
 * Shows one ranking row. Setup fills in the score and rank, chooses which name and picture to
 * show, and shows or hides the replay button from a ranker. Its buttons open the ranker's deck
 * info, at most once every 2 seconds, or start loading the ranker's replay. The rank label scale
 * and class icons are read from the shared ranking panel, so that panel must exist before Setup is
 * called.
 */
using UnityEngine;
using TelteLor.Scene;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	public class UI_NewChallenge_Ranking_Item : ScrollBoardItem
	{
		public MeshSprite icon_char;
		public PictureControl picture;
		public TextLabel user_name;
		public TextLabel ranking;
		public TextLabel score;
		public ButtonControl btn_info;

		public ButtonControl btn_replay;

		public A.ChallengeRanker rank_data;
		float send_ready_time;
		public void Awake()
		{
			btn_info.SetCallback(this.gameObject, "OnBtnInfo");
			btn_replay.SetCallback(this.gameObject, "OnBtnReplay");
		}

		void OnPool_Despawn()
		{
			RenderBase.EndAlphaFading(this.transform);
		}
		void OnBtnInfo(ButtonControl b)
		{
			if (rank_data != null)
			{
				// Tapping at 10.0 opens the deck info, and further taps are ignored until
				// Time.time is past 12.0.
				if (send_ready_time < Time.time)
				{
					UI_Challenge.instance.ShowDeckInfo(rank_data.GetAccountId(), rank_data.GetAccountType(), rank_data.GetPcUid());
					send_ready_time = Time.time + 2;
				}
			}
		}

		void OnBtnReplay(ButtonControl b)
		{
			// The coroutine runs on GameServerClient's instance, not on this pooled row.
			Coroutine r = A.GameServerClient.GetInstance().StartCoroutine(A.GameServerClient.GetInstance().LoadChallengeReplay(this.rank_data.GetReplayUid(), new TelteLor.MiniJSON.JsonDic()));
		}

		public override void Update()
		{
			base.Update();
		}
		/// <summary>
		/// In the editor, the row shows the ranker's nickname and class icon. On a device it shows
		/// an SNS friend's profile if the account is an app friend. Otherwise it shows the local
		/// user's profile when the ranker's PC UID matches the player's own character. In any other
		/// case it falls back to the nickname and class icon.
		/// </summary>
		public void Setup(A.ChallengeRanker ranker)
		{
			this.rank_data = ranker;

			score.SetText(rank_data.GetBestScore().ToString("N0"));
			ranking.SetText(rank_data.GetRank().ToString("N0"));

			// The same thresholds as the panel's header: above 999 uses rank_size[1] and above
			// 99999 uses rank_size[2].
			if (rank_data.GetRank() > 99999)
			{
				ranking.transform.localScale = UI_NewChallenge.instance.challenge_ranking.rank_size[2];
			}
			else if (rank_data.GetRank() > 999)
			{
				ranking.transform.localScale = UI_NewChallenge.instance.challenge_ranking.rank_size[1];
			}
			else
			{
				ranking.transform.localScale = UI_NewChallenge.instance.challenge_ranking.rank_size[0];
			}

			if (Application.isEditor)
			{
				// GetClassType() is treated as 1-based. It must be between 1 and tex_char.Length, or the
				// index throws.
				icon_char.SetTexture(UI_NewChallenge.instance.challenge_ranking.tex_char[rank_data.GetClassType() - 1]);
				user_name.SetTextBlocks(TextLabel.MakeTextBlocks(rank_data.GetNickname(), false));
				// Each name path runs MakeLetters before SetTextEllipsis, in that order.
				user_name.MakeLetters();
				user_name.SetTextEllipsis();
			}
			else
			{
				GarriNex.SNS.SNSFriend sns_friend = GarriNex.SNS.SNSFriends.GetAppFriend(rank_data.GetAccountId());
				if (sns_friend != null)
				{
					picture.Setup(sns_friend.GetProfileImageUrl(), sns_friend.GetProfileImageFilePath());
					user_name.SetTextBlocks(TextLabel.MakeTextBlocks(sns_friend.GetNickname(), false));
					user_name.MakeLetters();
					user_name.SetTextEllipsis();
				}
				else
				{
					// 탈퇴하거나, 로컬유저인 경우
					if (GarriNex.SNS.SNSLocalUser.IsValid() &&
						ranker.GetPcUid() == MainControl.instance.GetCharModel().char_data.GetPcUid())
					{
						picture.Setup(GarriNex.SNS.SNSLocalUser.GetProfileImageUrl(), GarriNex.SNS.SNSLocalUser.GetProfileImageFilePath());
						user_name.SetTextBlocks(TextLabel.MakeTextBlocks(GarriNex.SNS.SNSLocalUser.GetNickname(), false));
						user_name.MakeLetters();
						user_name.SetTextEllipsis();
					}
					else
					{
						icon_char.SetTexture(UI_NewChallenge.instance.challenge_ranking.tex_char[rank_data.GetClassType() - 1]);
						user_name.SetTextBlocks(TextLabel.MakeTextBlocks(rank_data.GetNickname(), false));
						user_name.MakeLetters();
						user_name.SetTextEllipsis();
					}
				}
			}

			// Replays are offered only on the boss tab, and only when A.ChallengeReplays.HasReplay accepts GetReplayUid().
			if (UI_NewChallenge.instance.challenge_ranking.GetCurTab() == 0)
			{
				// Tab 0 rows never offer a replay, whatever the ranker's replay UID.
				btn_replay.gameObject.SetActive(false);
			}
			else
			{
				if (A.ChallengeReplays.HasReplay(rank_data.GetReplayUid()) == true)
				{
					btn_replay.gameObject.SetActive(true);
				}
				else
				{
					btn_replay.gameObject.SetActive(false);
				}
			}
		}
	}
}
