/*
 * Shows the PvP leaderboard as a scrolling board that pages through ranks as the player drags past
 * either end. Update calls CheckRefresh, which compares the pivot_refresh marker with the first
 * row, the last row or ref_pos_obj, moves current_ranking_page and sets update_ranks. On a later
 * Update, once no fetch is running, the RefreshRanks coroutine starts. RefreshRanks requests the
 * page, reads the rows rank by rank from PvpRanking, and rebuilds pooled rows through
 * RemoveAllItems and MakeItem. The updating_ranks flag and a three-second cooldown keep one fetch
 * in flight and stop repeated page turns while the board settles.
 */
namespace GarriNex.MainUI
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using TelteLor;
    using TelteLor.Scene;
    using TelteLor.UI;
    using TelteLor.MiniJSON;

    using GarriNex.SandBox;
    using GarriNex.SNS;

    public class UI_PvP_Ranking : ScrollBoardControl
    {
        public static UI_PvP_Ranking instance = null;

        public UI_LoadingIndicator loading;
        private int start_item_num = 1;
        /// <summary>
        /// Highest rank number that returned rows in the last fetch; paging forward starts the next
        /// page at this rank, so that rank's rows head the next page as well.
        /// </summary>
        private int cur_last_item_num = 1;
        public UI_PvP_Ranking_Item item_source;
        private int current_ranking_page = 1; //한 페이지 단위당 50개로 세팅됨.
        /// <summary>
        /// Start rank of each visited page, keyed by page number, so paging back restores the
        /// starting rank used before.
        /// </summary>
        private Dictionary<int, int> dic_start_num = new Dictionary<int, int>();
        public int one_page_count = 50;
        public Transform pivot_refresh;
        public Transform ref_pos_obj;
        public Vector3 ref_pos = Vector3.zero;
        /// <summary>
        /// Time.time before which CheckRefresh turns no page; each page change pushes it three
        /// seconds ahead.
        /// </summary>
        private float next_time_refresh_able = 0.0f;
        /// <summary>
        /// Set when the total user count is covered, the 200-rank cap is reached, or a fetch
        /// returns no rows; while set, paging forward is blocked.
        /// </summary>
        private bool is_last_page = false;
        public float begin_distance;
        public float end_distance;
        public Texture[] tex_char;
        public Vector3[] rank_size;
        /// <summary>
        /// update_ranks requests a fetch and updating_ranks is true while RefreshRanks runs, so a
        /// request made mid-fetch waits until the running one ends.
        /// </summary>
        private bool update_ranks;
        private bool updating_ranks;

        //================================================================================	
        public override void Update()
        {
            CheckRefresh();

            if (this.update_ranks)
                if (!this.updating_ranks)
                {
                    this.update_ranks = false;
                    // The request flag is cleared before the coroutine starts, so a later
                    // SetRefresh or page turn queues exactly one more fetch.
                    Coroutine c = StartCoroutine(RefreshRanks());
                }

            base.Update();
        }

        //-----------------------------------------------------------------------------	
        public bool IsUpdating() { return this.updating_ranks; }

        //-----------------------------------------------------------------------------	
        public void Setup()
        {
            update_ranks = true;
            current_ranking_page = 1;

            this.always_scroll = true;
        }

        //-----------------------------------------------------------------------------	
        private UI_PvP_Ranking_Item MakeItem()
        {
            // Rows are pooled copies of item_source; icon and picture are cleared so a reused row
            // shows only what its next Setup assigns.
            Transform t = Pool.Spawn(item_source.transform);
            t.gameObject.SetActive(true);
            UI_PvP_Ranking_Item b = t.GetComponent<UI_PvP_Ranking_Item>();
            b.icon_char.DiscardTexture();
            b.picture.Setup((PictureData)null);
            b.owner = this;

            ChildAttachData.AttachToParent(this.scroll_root, b.transform);

            return b;
        }

        //------------------------------------------------------------	
        public override void RemoveAllItems()
        {
            // ref_pos_obj rides on the first row, so it is moved back under the scroll root's
            // parent before that row is despawned into the pool.
            ref_pos_obj.transform.parent = scroll_root.parent;

            if (this.init_scroll_pos_set)
                scroll_root.localPosition = new Vector3(scroll_root.localPosition.x, this.init_scroll_pos, scroll_root.localPosition.z);

            this.smooth_scroll = false;
            this.force_scroll_to_item = null;
            if (items != null)
            {
                foreach (ScrollBoardItem i in items)
                    Pool.Despawn(i.transform);
                items = null;
                this.PostBuildItemList();
            }
        }

        //------------------------------------------------------------	
        IEnumerator RefreshRanks()
        {

            updating_ranks = true;
            // The template row stays hidden; only pooled copies are shown.
            this.HideItem(this.item_source.transform);



            // Page numbers start at 1; on a lower value the coroutine ends before showing the
            // loading indicator or raising the input layer, so nothing needs undoing.
            if (current_ranking_page < 1)
            {
                Debug.LogError("Invalid Ranking Page Value !!");
                updating_ranks = false;
            }
            else
            { //랭킹 데이터 새로 받기

                loading.gameObject.SetActive(true);
                // Input is blocked for the fetch; each path that leaves after this point lowers
                // the layer again.
                InputModule.LayerUp();

                JsonDic jd = new JsonDic();

                yield return UserClientCore.instance.Game_Get_RankingData(current_ranking_page, jd);
                

                if (jd.GetString("result") == "ok")
                {
                    dic_start_num[current_ranking_page] = this.start_item_num;
                }
                else {
                    loading.gameObject.SetActive(false);
                    // On a failed request the page falls back to PvpRanking's current_page and the
                    // rows on screen stay as they are.
                    current_ranking_page = PvpRanking.GetInstance().current_page;
                    updating_ranks = false;
                    InputModule.LayerDown();
                    yield break;

                }


                JsonDic jdResult = jd.GetDic("rank_info");
                // Only the length of the response list is used: it sets how many rank numbers are
                // tried, while the rows themselves are read by rank number from PvpRanking.
                List<object> data = jdResult.GetArray("list");
                int nArrayLen = data.Count;

                if (current_ranking_page == 1)
                    start_item_num = 1;

                List<PvpRankerInfo> ranking_datas = new List<PvpRankerInfo>();
                is_last_page = false;
                int i = 0;
                int j = 0;
                int p = 0;
                Debug.Log("Result Count :::  " + nArrayLen);
                // Each pass looks up one rank number p. Tied players share a rank, so after a rank
                // with n rows the next lookup is p + n: from start 1, rank 1 gives one row (next
                // 2), rank 2 gives three tied rows (next 5). A rank with no rows advances by one,
                // and ranks past 200 end the loop and mark the last page.
                for (i = 0; i < nArrayLen; i++)
                {
                    if (start_item_num + j > 200) {
                        is_last_page = true;
                        break;
                    }

                    p = start_item_num + j;
                    List<PvpRankerInfo> temp_rank_data = PvpRanking.GetInstance().GetRankingData(p);

                    if (temp_rank_data != null)
                    {
                        foreach (PvpRankerInfo pri in temp_rank_data)
                        {
                            if (pri != null)
                            {
                                ranking_datas.Add(pri);
                            }
                        }
                        if (temp_rank_data.Count > 0)
                        {
                            cur_last_item_num = p;
                            j = j + temp_rank_data.Count;
                        }
                        else
                            j = j + 1;
                    }
                    else {
                        j = j + 1;
                    }
                }

                //1페이지 이상인데 보여줄 데이터가 하나도 없다면 이전 -1 페이지를 재 요청시킴.( 깜빡임 방지)		
                if (current_ranking_page > 1)
                {
                    // A later page with no rows keeps the old rows on screen, steps back one page
                    // and starts the cooldown instead of clearing the board.
                    if (ranking_datas.Count == 0)
                    {
                        loading.gameObject.SetActive(false);
                        PostBuildItemList();
                        current_ranking_page--;
                        updating_ranks = false;
                        next_time_refresh_able = Time.time + 3f;
                        InputModule.LayerDown();
                        yield break;

                    }

                }

                // With 50 per page and 120 users, page 3 gives 150 >= 120 and is the last page;
                // page 2 gives 100, so the row count decides.
                if (current_ranking_page * one_page_count >= PvpRanking.GetInstance().total_user_count)
                {
                    is_last_page = true;

                }
                else if (is_last_page == false)
                {

                    if (ranking_datas.Count > 0)
                    {
                        is_last_page = false;
                    }
                    else
                    {
                        is_last_page = true;
                    }
                }


                // Old rows are despawned only here, after the checks above; page 1 rebuilds even
                // when it has no rows.
                RemoveAllItems();
                List<UI_PvP_Ranking_Item> ri = new List<UI_PvP_Ranking_Item>();

                bool is_first = true;
                foreach (PvpRankerInfo pri in ranking_datas)
                {
                    UI_PvP_Ranking_Item ritem = MakeItem();
                    if (is_first == true)
                    {
                        // The first row carries ref_pos_obj at offset ref_pos; CheckRefresh uses
                        // it as the forward trigger when four or fewer rows are shown.
                        ref_pos_obj.transform.parent = ritem.transform;
                        ref_pos_obj.transform.localPosition = this.ref_pos;
                        is_first = false;
                    }

                    ritem.Setup(pri);
                    ri.Add(ritem);
                }
                this.items = ri.ToArray();

                PostBuildItemList();
                loading.gameObject.SetActive(false);
                InputModule.LayerDown();
                updating_ranks = false;
            }

        }

        //================================================================================	
        private void CheckRefresh()
        {
            if (items == null || items.Length == 0 || updating_ranks) return;
            // Paging is on only when at least one full page of users exists; with 50 per page and
            // 40 users the single page never changes.
            if (one_page_count <= PvpRanking.GetInstance().total_user_count)
                if (next_time_refresh_able < Time.time)
                {
                    // The pivot above the first row means the list was dragged down past its top:
                    // go back one page if there is one, and either way skip the forward check this
                    // frame.
                    if (pivot_refresh.position.y > items[0].transform.position.y)
                    {
                        if (current_ranking_page > 1)
                        {
                            current_ranking_page--;
                            update_ranks = true;
                            next_time_refresh_able = Time.time + 3f;
                            start_item_num = dic_start_num[current_ranking_page];

                        }
                        return;
                    }
                    else {
                        // With four or fewer rows the forward trigger is ref_pos_obj, placed
                        // relative to the first row; otherwise it is the last row.
                        if (items.Length <= 4)
                        {
                            if (pivot_refresh.position.y < ref_pos_obj.transform.position.y && is_last_page != true)
                            {
                                // Saves this page's start rank for paging back, then starts the
                                // next page at cur_last_item_num.
                                dic_start_num[current_ranking_page] = start_item_num;
                                start_item_num = cur_last_item_num;
                                current_ranking_page++;
                                update_ranks = true;
                                next_time_refresh_able = Time.time + 3f;
                            }
                        }
                        else {
                            if (pivot_refresh.position.y < items[(items.Length - 1)].transform.position.y && is_last_page != true)
                            {
                                dic_start_num[current_ranking_page] = start_item_num;
                                start_item_num = cur_last_item_num;
                                current_ranking_page++;
                                update_ranks = true;
                                next_time_refresh_able = Time.time + 3f;
                            }
                        }

                    }
                }

        }

        //-----------------------------------------------------------------	
        public void SetRefresh() { update_ranks = true; }

    }
}
