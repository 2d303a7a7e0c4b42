/*
 * Shows the challenge ranking board with two tabs. Each tab fetches one page of rankers from the
 * game server, caches it in a RankInfo slot, and builds pooled scroll items for rankers with a
 * positive best score. SetTab goes back to page 1 and starts the _RefreshRanks coroutine. Each
 * frame, CheckRefresh compares the scroll position with pivot_refresh and moves one page back or
 * forward, and Update runs that load once no refresh is in progress. The header labels show the
 * player's own rank, score and top rate, and a countdown to the weekly reset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TelteLor;
using TelteLor.Scene;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	public class UI_NewChallenge_Ranking : ScrollBoardControl
	{
		public static UI_NewChallenge_Ranking instance;
		public UI_LoadingIndicator loading;
		public UI_NewChallenge_Ranking_Item item_source;
		public Transform pivot_refresh;
		public Transform ref_pos_obj;
		/// <summary>
		/// Rank number of the first row on the current page; page 3 with one_page_count 50 gives
		/// 101.
		/// </summary>
		int start_item_num = 1;
		/// <summary>
		/// CheckRefresh does not change page again until Time.time passes this value, which is set
		/// 3 seconds ahead after each page change.
		/// </summary>
		float next_time_refresh_able;
		/// <summary>
		/// Set when a forward page comes back empty, and it stops further forward paging. It is
		/// cleared by SetTab or by the next page that has rows.
		/// </summary>
		bool is_last_page;
		public int one_page_count = 50;
		public Vector3 ref_pos = new Vector3();
		public ButtonControl btn_reward;
		public ButtonControl btn_my_reward;
		public TextLabel txt_noti;
		public float begin_distance;
		public float end_distance;
		public Texture[] tex_char;

		public TextLabel txt_score;
		public TextLabel txt_top_rate;
		public TextLabel txt_rank;
		public TextLabel txt_my_name;
		public TextLabel txt_reward_desc;

		public TextLabel txt_reset_time;
		float next_refresh_reset_time;

		public PictureControl  icon_my_picture;
		public MeshSprite icon_my_char;
		public MeshSprite cur_boss_type;


		public enum RankType
		{
			World,
			Private,
			None
		}
		RankType rank_type = RankType.None;

		/// <summary>
		/// Cache of one fetched page. Entries are keyed by GetRank(), which is the value GetRanker is
		/// looked up by. Dictionary.Add throws if two rankers in one response share that key.
		/// </summary>
		public class RankInfo
		{
			Dictionary<int, A.ChallengeRanker> dic_user = new Dictionary<int, A.ChallengeRanker>();
			System.DateTime last_update_time;
			int cur_page;
			bool is_loaded;


			/// <summary>
			/// Replaces the whole cache with this page and stamps it with server time, which
			/// IsLoadReady uses for its 30-second age check.
			/// </summary>
			public void Setup(int page, A.ChallengeRanker[] arr_ranker)
			{
				dic_user.Clear();
				this.cur_page = page;
				foreach (A.ChallengeRanker ranker in arr_ranker)
				{
					dic_user.Add(ranker.GetRank(), ranker);
				}

				last_update_time = A.GameServerClient.GetInstance().ServerTime;
				is_loaded = true;
			}

			public System.DateTime GetLastUpdateTime()
			{
				return last_update_time;
			}

			/// <summary>
			/// Returning false makes _RefreshRanks reuse this cached page and skip the server
			/// request.
			/// </summary>
			public bool IsLoadReady(int new_page)
			{
				// 기존 데이터가 없을 경우
				if (!is_loaded)
				{
					return true;
				}

				// 갱신된지 30초가 넘었을 경우
				if ((A.GameServerClient.GetInstance().ServerTime - last_update_time).TotalSeconds > 30)
				{
					return true;
				}

				// 페이지가 다른 경우
				if (this.cur_page != new_page)
				{
					return true;
				}

				return false;
			}

			/// <summary>
			/// Returns null for a rank that is not in the cached page, so _RefreshRanks skips that
			/// row.
			/// </summary>
			public A.ChallengeRanker GetRanker(int rank)
			{
				if (dic_user.ContainsKey(rank))
				{
					return dic_user[rank];
				}

				return null;
			}
		}
		/// <summary>
		/// Slot 0 holds tab 0. Other tabs use the slot given by the current boss index, and an
		/// index outside the 8 slots is never fetched or listed.
		/// </summary>
		RankInfo[] cache_ranker = new RankInfo[8];

		public override void Awake()
		{
			// Handlers are named by string, so renaming OnBtnReward, OnBtnMyReward or OnTab must
			// be matched here.
			btn_reward.SetCallback(this.gameObject, "OnBtnReward");
			btn_my_reward.SetCallback(this.gameObject, "OnBtnMyReward");
			foreach (UI_Stage_Tab tab in tabs)
			{
				tab.SetCallback(this.gameObject, "OnTab");
			}

			txt_noti.gameObject.SetActive(false);

			// Creates a RankInfo for each empty slot so that later IsLoadReady and GetRanker calls
			// never get a null slot.
			for (int i = 0; i < cache_ranker.Length; ++i)
			{
				if (cache_ranker[i] == null)
				{
					cache_ranker[i] = new RankInfo();
				}
			}
		}

		public override void Update()
		{
			CheckRefresh();

			// update_ranks is set by CheckRefresh. It is used only when no refresh is running, so
			// a page change asked for during a load waits until that load ends.
			if (update_ranks && !updating_ranks)
			{
				update_ranks = false;
				RefreshRankers(false);
			}

			base.Update();

			// next_refresh_reset_time is set one second ahead by RefershResetTime, and 0 means the
			// countdown has not been started.
			if (next_refresh_reset_time > 0)
			{
				if (next_refresh_reset_time > Time.time)
				{
					RefershResetTime();
				}
			}
		}

		public void SetCurrentBossTypeTextrue(string tex_path)
		{
			cur_boss_type.SetTexture(tex_path, AssetType.AssetBundle);
		}


		int current_ranking_page = 1;			// 1base
		int selected_tab_index = -1;
		public UI_Stage_Tab[] tabs;
		void OnTab(UI_Stage_Tab t)
		{
			SetTab(t.tab_index);
		}
		public void SetTab(int index)
		{
			// Choosing the tab that is already selected does nothing, unless selected_tab_index
			// was reset to -1.
			if (selected_tab_index == index)
			{
				return;
			}

			selected_tab_index = index;

			// 세팅
			for (int i = 0; i < tabs.Length; ++i)
			{
				if (i == index)
				{
					tabs[i].SetSelect(true);
				}
				else
				{
					tabs[i].SetSelect(false);
				}
			}

			// Starts the new tab at page 1 and loads it with clear_prev_page true, so an empty
			// first page still rebuilds the list and does not step back.
			current_ranking_page = 1;
			is_last_page = false;
				
			RefreshTabString();
			RefreshRankers(true);
		}

		public void RefreshTabString()
		{
			// Tab 0 removes "^7" from tab 1's title, sets it with SetText and shows the reset
			// timer. Tab 1 passes the raw title through MakeTextBlocks and hides the timer. Any
			// other index changes nothing.
			string boss_name = SandBox.RefGameText.GetName(UI_NewChallenge.instance.GetCurChallengeID());

			if (selected_tab_index == 0)
			{
				txt_reward_desc.SetText(MultiLangTable.GetString("CHALLENGE_REWARD_INFO_DESC_1"));				

				
				string str_tity = MultiLangTable.GetString("CHALLENGE_TAB_DAY_RANK", boss_name);
				str_tity = str_tity.Replace("^7", string.Empty);
				tabs[1].txt_title.SetText(str_tity);
					
				txt_reset_time.gameObject.SetActive(true);

			}
			else if (selected_tab_index == 1)
			{
				tabs[1].txt_title.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("CHALLENGE_TAB_DAY_RANK", boss_name), false));      
				txt_reward_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("CHALLENGE_REWARD_INFO_DESC_2", boss_name), false));

				
				txt_reset_time.gameObject.SetActive(false);
			}

			
		}

		public int GetCurTab()
		{
			return selected_tab_index;
		}

		/// <summary>
		/// The next tab set loads its rankers again, even the tab shown now.
		/// </summary>
		public void SetRefresh()
		{
			selected_tab_index = -1;
		}

		public void Setup(RankType rank_type)
		{
			this.rank_type = rank_type;
			// The enum value is used as the tab index: World is 0, Private is 1 and None is 2.
			SetTab((int)rank_type);
		}

		// 랭커 재출력...
		public void RefreshRankers(bool clear_prev_page)
		{
			// If a refresh is already running, the new coroutine exits at once and this request is
			// lost.
			StartCoroutine(_RefreshRanks(clear_prev_page));
		}

		public void OnBtnReward(ButtonControl b)
		{
			UI_Challenge_Reward_Info.instance.Show(UI_Challenge_Reward_Info.RewardType.Challenge);
		}

		public IEnumerator OnBtnMyReward(ButtonControl b)
		{
			// Checks every 0.1 seconds and opens the reward popup only after the ranking load has
			// finished.
			while (IsUpdatingState() == true)
			{
				yield return new WaitForSeconds(0.1f);
			}
			
			UI_Challenge_Reward.instance.Show(UI_Challenge_Reward.RewardType.Challenge);
		}

		public void Show()
		{
			this.gameObject.SetActive(true);
			// Moves UI_NewChallenge's shared scroll_col under this panel at local x -1.082.
			UI_NewChallenge.instance.scroll_col.transform.SetParent(transform);
			Vector3 pos = UI_NewChallenge.instance.scroll_col.transform.localPosition;
			pos.x = -1.082f;
			UI_NewChallenge.instance.scroll_col.transform.localPosition = pos;

			btn_my_reward.gameObject.SetActive(true);


			RefershResetTime();

			always_scroll = true;

			// Loads tab 0 unless it is already selected and SetRefresh has not been called.
			SetTab(0);
		}

		UI_NewChallenge_Ranking_Item MakeItem()
		{
			Transform t = Pool.Spawn(item_source.transform);
			t.gameObject.SetActive(true);

			UI_NewChallenge_Ranking_Item item = t.GetComponent<UI_NewChallenge_Ranking_Item>();
			// Pooled items are reused, so the old icon texture and picture are cleared before
			// Setup fills them again.
			item.icon_char.DiscardTexture();
			item.picture.Setup((TelteLor.UI.PictureData)null);
			item.owner = this;
			ChildAttachData.AttachToParent(scroll_root, item.transform);

			return item;
		}

		public override void RemoveAllItems()
		{
			// ref_pos_obj may be a child of the first item. It is moved back before the items are
			// despawned so that it does not go into the pool with that item.
			ref_pos_obj.transform.parent = scroll_root.parent;

			if (init_scroll_pos_set)
			{
				scroll_root.localPosition = new Vector3(scroll_root.localPosition.x, init_scroll_pos, scroll_root.localPosition.z);
			}

			smooth_scroll = false;
			force_scroll_to_item = null;

			if (items != null)
			{
				foreach (ScrollBoardItem item in items)
				{
					Pool.Despawn(item.transform);
				}
				items = null;
				PostBuildItemList();
			}
		}



		bool update_ranks;
		bool updating_ranks = false;

		/// <summary>
		/// Updates the header labels, then fetches the page unless its cache is still valid, and
		/// rebuilds the rows from the cache. After the loading indicator is shown, each exit hides
		/// it and calls InputModule.LayerDown, balancing the LayerUp at the start.
		/// </summary>
		IEnumerator _RefreshRanks(bool clear_prev_page)
		{
			// 동기화..
			if (updating_ranks)
			{
				yield break;
			}
			// Lets only one refresh run at a time; every exit below sets this back to false.
			updating_ranks = true;
			HideItem(this.item_source.transform);

			if (current_ranking_page < 1)
			{
				Debug.LogError("Invalid Ranking Page Value !!");
				updating_ranks = false;
				yield break;
			}

			// Tab 1 reads its header from the rank record of the current challenge ID, and every
			// other tab reads the mode-wide best score, rank and top rate.
			if (selected_tab_index == 1)
			{
				A.ChallengeMode.RankRecord grp_ranking = A.GameServerClient.GetInstance().GetSession().GetChallengeMode().GetRankRecord(UI_NewChallenge.instance.GetCurChallengeID());

				// 점수가 없을때, 처리..
				if (grp_ranking.best_score == 0 || grp_ranking.rank == 0)
				{
					txt_rank.SetText("-");
					txt_top_rate.SetText(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_1", " - "));
					txt_rank.transform.localScale = rank_size[0];
					txt_score.SetText(grp_ranking.best_score.ToString("N0"));
				}
				else
				{
					txt_score.SetText(grp_ranking.best_score.ToString("N0"));
					txt_top_rate.SetText(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_1", grp_ranking.top_rate.ToString("N0")));
					txt_rank.SetText(grp_ranking.rank.ToString("N0"));
					// Rank 1,234 is above 999, so it uses rank_size[1]; rank 123,456 is above
					// 99999, so it uses rank_size[2].
					if (grp_ranking.rank > 99999)
					{
						txt_rank.transform.localScale = rank_size[2];
					}
					else if (grp_ranking.rank > 999)
					{
						txt_rank.transform.localScale = rank_size[1];
					}
					else
					{
						txt_rank.transform.localScale = rank_size[0];
					}
				}
			}
			else        // 나의 순위 
			{
				long score = A.GameServerClient.GetInstance().GetSession().GetChallengeMode().GetBestScore();
				int rank = A.GameServerClient.GetInstance().GetSession().GetChallengeMode().GetRank();
				double rank_percentage = A.GameServerClient.GetInstance().GetSession().GetChallengeMode().GetTopRate();

				// 점수가 없을때, 처리..
				if (score == 0 || rank == 0)
				{
					txt_rank.SetText("-");
					txt_top_rate.SetText(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_1", " - "));
					txt_rank.transform.localScale = rank_size[0];
				}
				else
				{
					txt_rank.SetText(rank.ToString("N0"));
					txt_top_rate.SetText(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_1", rank_percentage.ToString("N0")));
					if (rank > 99999)
					{
						txt_rank.transform.localScale = rank_size[2];
					}
					else if (rank > 999)
					{
						txt_rank.transform.localScale = rank_size[1];
					}
					else
					{
						txt_rank.transform.localScale = rank_size[0];
					}
				}

				txt_score.SetText(score.ToString("N0"));

			}
			A.ChallengeRanking aMemoryInfo = A.GameServerClient.GetInstance().GetSession().GetChallengeRanking();

			loading.gameObject.SetActive(true);
			InputModule.LayerUp();
			
			if (selected_tab_index == 0)
			{
				// A cached page that is less than 30 seconds old and has the same page number
				// skips the request.
				if (cache_ranker[0].IsLoadReady(current_ranking_page))
				{
					var job = new TelteLor.MiniJSON.JsonDic();
					yield return A.GameServerClient.GetInstance().GetChallengeRankingPage(0, current_ranking_page, job);

					if (job.GetString("result") == "ok")
					{
						Debug.LogWarning("-- GetNewChallengeModeRankingReq -- " + current_ranking_page);
						//2016-05-01  수정사항 : 현재도전 기존과 같이 리시트가 0개일경우 팅기게 수정
						//                                              일반도전중 한명도 아직 0이상의 점수를 달성한 사람이 없을경우 발생 혹은 기타 문제로 No Row 가 나왔을경우 
						//                                               재도전에서는 기존대로 정상 출력되게 수정.
						if (A.GameServerClient.GetInstance().GetSession().GetChallengeRanking().GetRankers().Count > 0)
						{
							// The rankers are read from the session after the request has
							// returned.
							cache_ranker[0].Setup(current_ranking_page, A.GameServerClient.GetInstance().GetSession().GetChallengeRanking().GetRankers().ToArray());
							is_last_page = false;
						}
						else
						{
							// When paging with an empty result, page 4 steps back to 3,
							// is_last_page is set and the current rows stay as they are. With
							// clear_prev_page true, the code falls through and rebuilds the rows.
							if (clear_prev_page == false)
							{
								is_last_page = true;
								loading.gameObject.SetActive(false);
								current_ranking_page--;
								if (current_ranking_page < 1)
								{
									current_ranking_page = 1;
								}

								aMemoryInfo.SetPage(current_ranking_page);
								updating_ranks = false;
								InputModule.LayerDown();
								yield break;
							}
						}

					}
					else
					{
						loading.gameObject.SetActive(false);
						// On any result other than "ok", the page number is restored from the
						// ranking session and the result string is shown in an alert.
						current_ranking_page = aMemoryInfo.page;
						updating_ranks = false;
						InputModule.LayerDown();
						GarriNex.Popup.UI_Popup.Spawn_CommonAlert(job.GetString("result"));
						yield break;
					}
				}
			}
			else
			{
				int cur_char_index = UI_NewChallenge.instance.GetCurrentBossIndex();
				// An index of -1 or one beyond the cache skips the fetch, and the list below is
				// then built empty.
				if (cur_char_index != -1 &&
					cur_char_index < cache_ranker.Length &&
					cache_ranker[cur_char_index].IsLoadReady(current_ranking_page))
				{
					var job = new TelteLor.MiniJSON.JsonDic();
					yield return A.GameServerClient.GetInstance().GetChallengeRankingPage(UI_NewChallenge.instance.GetCurChallengeID(), current_ranking_page, job);

					if (job.GetString("result") == "ok")
					{
						Debug.LogWarning("-- GetNewChallengeModeRankingReq -- " + current_ranking_page);
						//2016-05-01  수정사항 : 현재도전 기존과 같이 리시트가 0개일경우 팅기게 수정
						//                                              일반도전중 한명도 아직 0이상의 점수를 달성한 사람이 없을경우 발생 혹은 기타 문제로 No Row 가 나왔을경우 
						//                                               재도전에서는 기존대로 정상 출력되게 수정.
						if (A.GameServerClient.GetInstance().GetSession().GetChallengeRanking().GetRankers().Count > 0)
						{
							cache_ranker[cur_char_index].Setup(current_ranking_page, A.GameServerClient.GetInstance().GetSession().GetChallengeRanking().GetRankers().ToArray());
							is_last_page = false;
						}
						else
						{
							if (clear_prev_page == false)
							{
								is_last_page = true;
								loading.gameObject.SetActive(false);
								current_ranking_page--;
								if (current_ranking_page < 1)
								{
									current_ranking_page = 1;
								}

								aMemoryInfo.SetPage(current_ranking_page);
								updating_ranks = false;
								InputModule.LayerDown();
								yield break;
							}
						}

					}
					else
					{
						loading.gameObject.SetActive(false);
						current_ranking_page = aMemoryInfo.page;
						updating_ranks = false;
						InputModule.LayerDown();
						GarriNex.Popup.UI_Popup.Spawn_CommonAlert(job.GetString("result"));
						yield break;
					}
				}
				
			}
			
			// Page 2 with one_page_count 50 gives a start of 51, so ranks 51 to 100 are looked up
			// in the cache.
			start_item_num = (current_ranking_page - 1) * (one_page_count) + 1					; //콤보위치에 따른 조절
			List<A.ChallengeRanker> instance = new List<A.ChallengeRanker>();

			if (selected_tab_index == 0)
			{
				for (int i = 0; i < one_page_count; ++i)
				{
					A.ChallengeRanker ranker = cache_ranker[0].GetRanker(start_item_num + i);
					if (ranker != null)
					{
						// Rankers with an GetBestScore() of 0 or less are not listed.
						if (ranker.GetBestScore() > 0)
						{
							instance.Add(ranker);
						}
					}
				}
			}
			else
			{
				int cur_char_index = UI_NewChallenge.instance.GetCurrentBossIndex();
				if (cur_char_index >= 0 && cur_char_index < cache_ranker.Length)
				{
					for (int i = 0; i < one_page_count; ++i)
					{
						A.ChallengeRanker ranker = cache_ranker[cur_char_index].GetRanker(start_item_num + i);
						if (ranker != null)
						{
							if (ranker.GetBestScore() > 0)
							{
								instance.Add(ranker);
							}
						}
					}
				}
			}
			


			// When a later page has no rows to show, the old rows stay and the page number steps
			// back. next_time_refresh_able is also set 3 seconds ahead so that CheckRefresh does
			// not ask for that page again at once.
			if (current_ranking_page > 1)
			{
				if (instance.Count == 0)
				{
					loading.gameObject.SetActive(false);
					PostBuildItemList();
					--current_ranking_page;
					updating_ranks = false;

					next_time_refresh_able = Time.time + 3;
					InputModule.LayerDown();
					yield break;
				}
			}

			RemoveAllItems();

			List<UI_NewChallenge_Ranking_Item> list = new List<UI_NewChallenge_Ranking_Item>();
			bool set_pos = true;

			foreach (var data in instance)
			{
				UI_NewChallenge_Ranking_Item item = MakeItem();
				if (set_pos)
				{
					// The first row holds ref_pos_obj at offset ref_pos, and CheckRefresh uses it
					// as the forward trigger when there are 4 rows or fewer.
					ref_pos_obj.transform.parent = item.transform;
					ref_pos_obj.transform.localPosition = ref_pos;
					set_pos = false;
				}

				item.Setup(data);
				list.Add(item);
			}
			items = list.ToArray();

			PostBuildItemList();
			loading.gameObject.SetActive(false);
			InputModule.LayerDown();
			updating_ranks = false;

		}

		/// <summary>
		/// Pulling pivot_refresh above the first row loads the previous page, but only above page
		/// 1. Pulling it below the last row, or below ref_pos_obj when there are 4 rows or fewer,
		/// loads the next page unless is_last_page is set. Each change sets a 3-second wait.
		/// </summary>
		void CheckRefresh()
		{
			if (items == null || items.Length == 0 || updating_ranks)
			{
				return;
			}

			if (next_time_refresh_able < Time.time)
			{
				if (pivot_refresh.position.y > items[0].transform.position.y)
				{
					if (current_ranking_page > 1)
					{
						--current_ranking_page;
						update_ranks = true;
						next_time_refresh_able = Time.time + 3;
					}
					return;
				}
				else if (items.Length <= 4)
				{
					if (pivot_refresh.position.y < ref_pos_obj.transform.position.y
						&& is_last_page == false)
					{
						++current_ranking_page;
						update_ranks = true;
						next_time_refresh_able = Time.time + 3;
					}
				}
				else if (pivot_refresh.position.y < items[items.Length - 1].transform.position.y
					&& is_last_page == false)
				{
					++current_ranking_page;
					update_ranks = true;
					next_time_refresh_able = Time.time + 3;
				}
			}
		}

		public bool IsUpdatingState()
		{
			return updating_ranks;
		}

		public void RefershResetTime()
		{
			int reset_weekday = A.GameConstants.GetInstance().GetInt("new_challenge_mode_weekly_reward_day");
			int reset_hour = A.GameConstants.GetInstance().GetInt("new_challenge_mode_reset_time");

			// Maps DayOfWeek from 1 to 7, so Sunday, which is 0, becomes 1 and Saturday, which is
			// 6, becomes 7; the % 7 leaves these values unchanged.
			int cur_weekday = (((int)(A.GameServerClient.GetInstance().ServerTime.DayOfWeek) % 7) + 1);
			// 계산.
			// Weekday 차이
			int day_diff = reset_weekday - cur_weekday;
			// 시간 단위 계산.
			if (day_diff < 0 || (day_diff == 0 && A.GameServerClient.GetInstance().ServerTime.Hour > reset_hour))
			{
				day_diff = day_diff + 7;
			}
			DateTime diff_daytime = DateTime.UtcNow.AddDays(day_diff);
			// The target is midnight of the date day_diff days after DateTime.UtcNow, plus
			// reset_hour; the wait is that time minus server time.
			DateTime final_time = new DateTime(diff_daytime.Year, diff_daytime.Month, diff_daytime.Day).AddHours(reset_hour);
			TimeSpan wait_time = final_time - A.GameServerClient.GetInstance().ServerTime;

			string reset_time_str = A.ScheduledEvent.FormatRemainTime(wait_time);
			txt_reset_time.SetText(MultiLangTable.GetString("COMMON_REMAIN_TIME_CALC_RANK", reset_time_str));

			next_refresh_reset_time = Time.time + 1; //1초마다 갱신
		}

		/// <summary>
		/// Three scales for rank labels: index 0 for ranks up to 999, 1 for ranks up to 99999 and 2
		/// above that. UI_NewChallenge_Ranking_Item also reads these.
		/// </summary>
		public Vector3[] rank_size;

	}
}
