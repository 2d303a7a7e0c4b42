/*
 * Runs a popup comment board for one guardian, where the player reads, posts, deletes and likes
 * comments. Show fills the header, picks the player's own highest-level guardian of the same
 * category and loads page 0 through _LoadGuardianBoardInfo, which reads the comment lists held by
 * UserRankingCollection and rebuilds pooled rows under scroll_root. Each frame Update runs
 * ProcessInput for text entry and CheckRefresh for paging; CheckRefresh only raises update_ranks,
 * and the next Update starts the load unless updating_ranks shows one is already running. Posting,
 * deleting, sorting and changing language reload page 0, while a like patches only its own row.
 * Every InputModule.LayerUp here has a matching LayerDown, and those pairs must stay balanced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.MiniJSON;
using TelteLor.UI;
using GarriNex.SandBox;

using PaCreatureCollection = A.Guardian;

namespace GarriNex.MainUI
{
    /// <summary>
    /// PopupPanel is required because InitSingleton fetches it and Show and Hide drive FadeIn and
    /// FadeOut through it.
    /// </summary>
    [RequireComponent(typeof(PopupPanel))]
    public class UI_GuardianMessageBoard : ScrollBoardControl
    {
        public ButtonControl btn_close;
        public ButtonControl btn_close_popup;
        public ButtonControl btn_regist;
        public ButtonControl btn_sort_like;
        public ButtonControl btn_language;
        public ButtonControl btn_check_my_guardian;

        public UI_LoadingIndicator loading;
        public UI_MessageBoard_Item item_source;

        /// <summary>
        /// Holds the guardian passed to Show; every later reload reads the guardian_id from here.
        /// </summary>
        public UI_Guardian_Item selected_guardian;

        public TextLabel txt_name;
        public TextLabel txt_sort_like;
        public TextLabel txt_lang_name;
        /// <summary>
        /// Shown only when page 0 comes back with no comments.
        /// </summary>
        public TextLabel txt_empty_message;

        /// <summary>
        /// Its active state is the only record of whether a post carries my_guardian's java_id; no
        /// separate bool exists.
        /// </summary>
        public MeshSprite ms_check;

        /// <summary>
        /// Used for typing in the editor; on a device, txt_input shows the text from the touch
        /// keyboard instead.
        /// </summary>
        public TextInputControl input_ctrl;
        public TextLabel txt_input;
        public TextLabel txt_input_msg;
        /// <summary>
        /// A touch on this collider starts text entry in ProcessInput.
        /// </summary>
        public Collider col_input;
        private static UI_GuardianMessageBoard _instance;
        private PopupPanel popup_panel;
        /// <summary>
        /// Set while a device keyboard session is polled; OnBtnRegistration clears it.
        /// </summary>
        private TouchScreenKeyboard keyboard;
        /// <summary>
        /// Prevents a second keyboard from opening until the touch that opened one is released.
        /// </summary>
        private bool touch_down;
        public UI_Option_LangBoard root_change_lang;
        /// <summary>
        /// Its height is compared with the first and last row pivots to detect overscroll past
        /// either end.
        /// </summary>
        public Transform pivot_refresh;
        /// <summary>
        /// Bottom threshold used instead of the last row when the page has four or fewer rows.
        /// </summary>
        public Transform ref_pos_obj;
        PaCreatureCollection.GuardianCommentSortType sort_type;
        /// <summary>
        /// Set when a load returns no rows, which stops CheckRefresh from paging forward.
        /// </summary>
        bool is_last_page;
        PaCreatureCollection my_guardian;
        int current_page;
        /// <summary>
        /// Time.time after which CheckRefresh may request another page; each request pushes it 2
        /// seconds ahead.
        /// </summary>
        float next_time_refresh_able;
        /// <summary>
        /// True only while _LoadGuardianBoardInfo is waiting on the server.
        /// </summary>
        bool updating_ranks;
        /// <summary>
        /// A page request raised by CheckRefresh and consumed by Update on a later frame.
        /// </summary>
        bool update_ranks;
        /// <summary>
        /// The text that will be posted; on a device it is copied from the keyboard, and in the
        /// editor it is read from input_ctrl at post time.
        /// </summary>
        string input_message;
        /// <summary>
        /// Either a language code string or "all" for every language; posting refuses an empty
        /// value.
        /// </summary>
        string selected_lang_type = "all";

        /// <summary>
        /// Instantiates the prefab from Resources on first access. If the prefab has no such
        /// component, null is returned and the next access tries again.
        /// </summary>
        public static UI_GuardianMessageBoard instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_GuardianMessageBoard", typeof(GameObject)));
                    prefab.name = "UI_GuardianMessageBoard";
                    _instance = prefab.GetComponent<UI_GuardianMessageBoard>();
                    if (_instance != null)
                    {
                        MainUI_AttachData.AttachToCamera(_instance);
                        _instance.InitSingleton();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Leaves the board hidden until Show. Handlers are bound by their method-name strings, so
        /// renaming any of those methods requires changing the strings here.
        /// </summary>
        private void InitSingleton()
        {
            _instance = this;
            this.gameObject.SetActive(false);
            popup_panel = GetComponent<PopupPanel>();

            btn_close.SetCallback(this.gameObject, "OnBtnClose");
            btn_sort_like.SetCallback(this.gameObject, "OnBtnSortLike");
            btn_language.SetCallback(this.gameObject, "OnBtnLanguage");
            btn_close_popup.SetCallback(this.gameObject, "OnBtnClosePopup");
            btn_regist.SetCallback(this.gameObject, "OnBtnRegistration");
            btn_check_my_guardian.SetCallback(this.gameObject, "OnBtnCheckMyGuardian");
        }

        public override void Update()
        {
            base.Update();
            ProcessInput();
            // Reactivates input_ctrl whenever the other-user popup is closed. A deactivation made
            // elsewhere therefore lasts only until the next frame, unless that popup is open.
            if (!input_ctrl.gameObject.activeSelf && !UI_OtherUserInfo.instance.gameObject.activeSelf)
            {
                input_ctrl.gameObject.SetActive(true);
            }
            if (this.gameObject.activeSelf == true)
            {
                CheckRefresh();
                // Starts the deferred load for the page CheckRefresh already stepped current_page
                // to, using the current language and sort.
                if (update_ranks == true && updating_ranks == false)
                {
                    update_ranks = false;
                    StartCoroutine(_LoadGuardianBoardInfo(selected_guardian.GetGuardian().GetCreatureData().guardian_id, selected_lang_type, current_page, sort_type));
                }
            }
        }

        void ProcessInput()
        {
            // Touches are ignored while the other-user popup is on top.
            if (UI_OtherUserInfo.instance.gameObject.activeSelf == true)
                return;

            if (touch_down == false)
            {
                TouchData down = InputModule.SingleTouchDown();
                if (down != null)
                {
                    Collider hit = InputModule.HitCollider(down.pos);
                    // Only a press on col_input begins entry; it clears earlier text and hides the
                    // placeholder.
                    if (hit == col_input)
                    {
                        txt_input_msg.gameObject.SetActive(false);
                        // The editor has no touch keyboard, so only the fields are cleared and
                        // typing goes through input_ctrl.
                        if (Application.isEditor)
                        {
                            input_ctrl.SetText(string.Empty);
                            input_message = string.Empty;
                        }
                        else
                        {
                            input_ctrl.SetText(string.Empty);
                            input_message = string.Empty;
                            keyboard = TouchScreenKeyboard.Open(string.Empty);
                        }
                        touch_down = true;
                    }
                }
            }

            if (touch_down == true)
            {
                TouchData up = InputModule.SingleTouchUp();
                if (up != null)
                {
                    touch_down = false;
                }
            }

            // Polled every frame. The done branch and the typing branch both cap the text at 200
            // characters, then render it into txt_input with an ellipsis and copy it to
            // input_message. For example, 250 typed characters become the first 200.
            if (keyboard != null)
            {
                if (keyboard.wasCanceled)
                {
                    // Cancelling drops the keyboard and shows the placeholder again.
                    keyboard = null;
                    txt_input_msg.gameObject.SetActive(true);
                }
                else if (keyboard.done)
                {
                    string str = keyboard.text;
                    if (str.Length > 200)
                        str = str.Substring(0, 200);
                    input_ctrl.SetText(string.Empty);
                    txt_input.SetTextBlocks(TextLabel.MakeTextBlocks(str));
                    txt_input.MakeLetters();
                    txt_input.SetTextEllipsis();
                    input_message = str;
                }
                else
                {
                    string str = keyboard.text;
                    if (str.Length > 200)
                        str = str.Substring(0, 200);
                    input_ctrl.SetText(string.Empty);
                    txt_input.SetTextBlocks(TextLabel.MakeTextBlocks(str));
                    txt_input.MakeLetters();
                    txt_input.SetTextEllipsis();
                    input_message = str;
                }
            }
        }

        /// <summary>
        /// Turns overscroll into page requests. Dragging above the first row steps back a page, and
        /// dragging below the bottom threshold steps forward unless is_last_page is set. For
        /// example, with current_page 2 and the first row pulled below pivot_refresh, page 1 is
        /// requested and nothing more is requested for 2 seconds.
        /// </summary>
        void CheckRefresh()
        {
            // A board with no rows never pages, because it has no row pivots to compare against.
            if (items == null)
                return;
            if (items.Length == 0)
                return;
            // No new request is made while one is waiting or running.
            if (updating_ranks == true || update_ranks == true)
                return;
            if (next_time_refresh_able < Time.time)
            {
                // Page 0 has no earlier page, so pulling down on it does nothing.
                if (pivot_refresh.position.y > ((UI_MessageBoard_Item)items[0]).pivot.transform.position.y)
                {
                    if (current_page > 0)
                    {
                        current_page--;
                        update_ranks = true;
                        next_time_refresh_able = Time.time + 2.0f;
                    }
                }
                else if(items.Length <= 4)
                {
                    if (pivot_refresh.position.y < ref_pos_obj.transform.position.y && is_last_page == false)
                    {
                        current_page++;
                        update_ranks = true;
                        next_time_refresh_able = Time.time + 2.0f;
                    }
                }
                else if (pivot_refresh.position.y < ((UI_MessageBoard_Item)items[items.Length - 1]).pivot.transform.position.y && is_last_page == false)
                {
                    current_page++;
                    update_ranks = true;
                    next_time_refresh_able = Time.time + 2.0f;
                }
            }

        }

        /// <summary>
        /// Opens the board for guardian g. The popup gets its own input layer, and Hide lowers it
        /// again.
        /// </summary>
        public void Show(PaCreatureCollection g)
        {
            selected_guardian.Setup(g);
            txt_name.SetText(g.GetName());
            txt_lang_name.SetText(RefSysLanguage.GetInstance().GetLanguageName(MultiLangTable.GetCurLanguage().ToString()));
            // Hides the template row so that only pooled clones show.
            HideItem(item_source.transform);
            loading.gameObject.SetActive(false);
            InputModule.LayerUp();
            BaseControl.SetInputLayer(transform, InputModule.layer);
            my_guardian = null;
            // Finds the player's guardians in the same collection category as g.
            List<PaCreatureCollection> my_guardians = GSingleton<SaVersionOf>.instance.my_data.guardian_data.Value.GetGuardians(g.collection_category.java_id);
            foreach (PaCreatureCollection guardian in my_guardians)
            {
                // The first pass keeps the highest level, and on a tie the earliest one seen.
                if ((my_guardian == null) || (my_guardian.GetLevel() < guardian.GetLevel()))
                {
                    my_guardian = guardian;
                }
            }
            foreach (PaCreatureCollection guardian in my_guardians)
            {
                // The second pass breaks ties on level by the larger java_id. For example, entries
                // with levels 5, 7 and 7 and java_ids 10, 3 and 8 end with java_id 8. When the
                // list is empty, my_guardian stays null and this pass does nothing.
                if ((my_guardian.GetLevel() == guardian.GetLevel()) && (my_guardian.java_id < guardian.java_id))
                {
                    my_guardian = guardian;
                }
            }
            // Attaching the player's guardian starts on whenever one exists. Together with
            // OnBtnCheckMyGuardian this ensures that an active ms_check always has a non-null
            // my_guardian.
            if (my_guardian == null)
            {
                ms_check.gameObject.SetActive(false);
            }
            else
            {
                ms_check.gameObject.SetActive(true);
            }
            this.gameObject.SetActive(true);
            popup_panel.FadeIn();
            txt_input.SetText(string.Empty);
            input_ctrl.SetText(string.Empty);
            txt_input_msg.gameObject.SetActive(true);
            root_change_lang.gameObject.SetActive(false);
            // The editor types through input_ctrl, while a device shows keyboard text in
            // txt_input.
            if (Application.isEditor)
            {
                input_ctrl.gameObject.SetActive(true);
                txt_input.gameObject.SetActive(false);
            }
            else
            {
                input_ctrl.gameObject.SetActive(false);
                txt_input.gameObject.SetActive(true);
            }
            // Each opening starts in date order; the REGISTRATION label is the one paired with
            // date order in OnBtnSortLike.
            sort_type = PaCreatureCollection.GuardianCommentSortType.date;
            txt_sort_like.SetText(MultiLangTable.GetString("GUARDIAN_COMMENT_BOARD_VIEW_BTN_REGISTRATION"));

            selected_lang_type = MultiLangTable.instance.GetLanguageCode();

            // The first load starts directly instead of going through update_ranks.
            StartCoroutine(_LoadGuardianBoardInfo(g.GetCreatureData().guardian_id, selected_lang_type, 0, sort_type));
        }

        /// <summary>
        /// Loads one page and rebuilds the rows. Page 0 uses the request without page or sort
        /// arguments, and its best comments are pinned at the top. The results are read from
        /// UserRankingCollection's shared lists, not from ret.
        /// </summary>
        public IEnumerator _LoadGuardianBoardInfo(int guardian_ref_id, string lang_code, int page, PaCreatureCollection.GuardianCommentSortType st)
        {
            updating_ranks = true;
            loading.gameObject.SetActive(true);
            //미개화 정령 게시판 정보 불러옵니다.
            JsonDic ret = new JsonDic();
            if (page == 0)
            {
                yield return (StartCoroutine(GarriNex.UserRankingCollection.instance._GetGuardianBoardInfo(ret, guardian_ref_id, lang_code)));
            }
            else
            {
                ret.Clear();
                yield return (StartCoroutine(GarriNex.UserRankingCollection.instance._GetGuardianBoardInfo(ret, guardian_ref_id, lang_code, page, st)));
            }
            //로딩 아이템 지우기
            loading.gameObject.SetActive(false);
            // Cleared before the result is examined, so CheckRefresh may request again even after
            // an error.
            updating_ranks = false;
            //에러가 있다면 팝업
            if (ret.GetString("result") != "ok")
            {
                GarriNex.Popup.UI_Popup.Spawn_CommonAlert(ret.GetString("result"));
            }
            //받아온 값
            List<PaCreatureCollection.GuardianUserComment> list_comment = GarriNex.UserRankingCollection.instance.guardian_user_comment.GetList();
            //코멘트가 0개일 때
            if (page == 0 && list_comment.Count == 0)
            {
                txt_empty_message.gameObject.SetActive(true);
            }
            else
            {
                txt_empty_message.gameObject.SetActive(false);
            }
            //현제 페이지 보다 리스트 카운트가 0이면 하나 앞으로 당겨짐...
            if (list_comment.Count == 0)
            {
                // An empty page past the end steps current_page back to the last page that had
                // rows and keeps its items on screen, so overscrolling forward never blanks the
                // board. Only when page 0 itself comes back empty is current_page reset to 0 and
                // the items cleared.
                current_page--;
                if (page == 0 || current_page < 0)
                {
                    current_page = 0;
                    RemoveAllItems();
                }
                is_last_page = true;
            }
            else
            {
                // Only a page that returned rows becomes current_page.
                current_page = page;
                is_last_page = false;
                RemoveAllItems();
                if (st == PaCreatureCollection.GuardianCommentSortType.date)
                {
                    // Newest first: a later reg_date sorts ahead. The rows follow the order the
                    // page was loaded with (st).
                    list_comment.Sort(new Compare_ForDateTime());
                }
                else if (st == PaCreatureCollection.GuardianCommentSortType.like)
                {
                    // Like order puts higher like counts first.
                    list_comment.Sort(new Compare_ForLike());
                }
                //아이템 만들기
                List<UI_MessageBoard_Item> comments = new List<UI_MessageBoard_Item>();
                // Ids of the pinned best comments, kept so the same comments are not repeated in
                // the regular list.
                List<long> top4 = new List<long>();

                if (page == 0)
                {
                    // Best comments are pinned and flagged only on page 0.
                    List<PaCreatureCollection.GuardianUserComment> best_comments = UserRankingCollection.instance.guardian_user_best_comment.GetList();
                    //푸시
                    foreach (PaCreatureCollection.GuardianUserComment comment in best_comments)
                    {
                        UI_MessageBoard_Item item = MakeCommentSlot();
                        item.Setup(comment);
                        item.SetBest(true);
                        comments.Add(item);
                        top4.Add(comment.comment_id);
                    }
                }

                foreach (PaCreatureCollection.GuardianUserComment comment in list_comment)
                {
                    if (top4.Contains(comment.comment_id) == false)
                    {
                        UI_MessageBoard_Item item = MakeCommentSlot();
                        item.Setup(comment);
                        item.SetBest(false);
                        comments.Add(item);
                    }
                }
                // Replaces the base class's rows with the new set. RemoveAllItems above has
                // already returned the old rows through DeleteItem.
                items = comments.ToArray();
                PostBuildItemList();
                scroll_enable = true;
            }
        }

        /// <summary>
        /// Spawns a pooled copy of item_source, activates it, parents it under scroll_root and
        /// gives the row a reference back to this board.
        /// </summary>
        UI_MessageBoard_Item MakeCommentSlot()
        {
            Transform trans_item = TelteLor.Scene.Pool.Spawn(item_source.transform) as Transform;
            trans_item.gameObject.SetActive(true);
            TelteLor.Scene.ChildAttachData.AttachToParent(scroll_root, trans_item);
            UI_MessageBoard_Item item = trans_item.GetComponent<UI_MessageBoard_Item>();
            item.owner = this;
            return item;
        }

        /// <summary>
        /// Returns the rows to the pool, lowers the input layer raised in Show and starts the fade;
        /// OnFadeEnd deactivates the object once the fade ends.
        /// </summary>
        public void Hide()
        {
            RemoveAllItems();
            InputModule.LayerDown();
            popup_panel.FadeOut();
        }

        /// <summary>
        /// Only the end of a fade-out deactivates the board; the end of a fade-in leaves it active.
        /// </summary>
        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out == true)
            {
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Rows go back to the pool instead of being destroyed, matching the Spawn in
        /// MakeCommentSlot.
        /// </summary>
        public override void DeleteItem(ScrollBoardItem item)
        {
            TelteLor.Scene.Pool.Despawn(item.transform);
        }

        void OnBtnClose(ButtonControl b)
        {
            Hide();
        }

        /// <summary>
        /// Posts the entered text. Text that trims to empty sends nothing. The message passes
        /// through UI_Chat's slang replacement, and my_guardian's java_id is attached only while
        /// ms_check is active; otherwise 0 is sent.
        /// </summary>
        public IEnumerator OnBtnRegistration(ButtonControl b)
        {
            // Closes any device keyboard so it stops overwriting input_message during the send.
            if (keyboard != null)
            {
                keyboard.active = false;
                keyboard = null;
            }
            if (Application.isEditor)
            {
                input_message = input_ctrl.GetText();
            }
            if (input_message == null)
                input_message = string.Empty;
            input_message = input_message.Trim();
            if (input_message != string.Empty)
            {
                if (input_message.Length > 201)
                {
                    input_message = input_message.Substring(0, 200);
                }
                input_message = UI_Chat.instance.ReplaceSlangString(input_message);

                long my_guardian_uid = 0;
                if (ms_check.gameObject.activeSelf == true)
                {
                    my_guardian_uid = my_guardian.java_id;
                }

                // "all" also passes this check; only an empty language string is refused.
                if (selected_lang_type.Length > 0)
                {
                    // Raising the layer for the duration of the request blocks other input until
                    // the reply arrives.
                    InputModule.LayerUp();
                    JsonDic ret = new JsonDic();
                    yield return StartCoroutine(GarriNex.UserRankingCollection.instance._SendGuardianComment(ret, this.selected_guardian.GetGuardian().GetCreatureData().guardian_id, this.selected_lang_type, my_guardian_uid, input_message));
                    InputModule.LayerDown();
                    if (ret.GetString("result") != "ok")
                    {
                        GarriNex.Popup.UI_Popup.Spawn_CommonAlert(ret.GetString("result"));
                    }
                    // Whatever the result, the input is cleared, sort and language go back to date
                    // order and the current language, and page 0 is reloaded.
                    txt_input.SetText(string.Empty);
                    input_ctrl.SetText(string.Empty);
                    input_message = string.Empty;
                    txt_input_msg.gameObject.SetActive(true);
                    sort_type = PaCreatureCollection.GuardianCommentSortType.date;
                    txt_sort_like.SetText(MultiLangTable.GetString("GUARDIAN_COMMENT_BOARD_VIEW_BTN_REGISTRATION"));


                    selected_lang_type = MultiLangTable.instance.GetLanguageCode();
                    txt_lang_name.SetText(RefSysLanguage.GetInstance().GetLanguageName(selected_lang_type));
                    

                    StartCoroutine(_LoadGuardianBoardInfo(selected_guardian.GetGuardian().GetCreatureData().guardian_id, selected_lang_type, 0, sort_type));
                }
                else
                {
                    GarriNex.Popup.UI_Popup.Spawn_CommonAlert("LanguageCode Not Find!!");
                }
            }
        }

        /// <summary>
        /// Entry point that lets a row request deletion of its comment.
        /// </summary>
        public void DeleteComment(long comment_uid)
        {
            StartCoroutine(_DeleteComment(comment_uid));
        }

        IEnumerator _DeleteComment(long comment_uid)
        {
            InputModule.LayerUp();
            JsonDic ret = new JsonDic();
            yield return StartCoroutine(GarriNex.UserRankingCollection.instance._DeleteComment(ret, comment_uid));
            InputModule.LayerDown();
            if (ret.GetString("result") != "ok")
            {
                GarriNex.Popup.UI_Popup.Spawn_CommonAlert(ret.GetString("result"));
            }
            else
            {
                // After a successful delete, the language filter returns to the current language
                // and page 0 reloads in the current sort_type.
                this.selected_lang_type = MultiLangTable.instance.GetLanguageCode();
                txt_lang_name.SetText(RefSysLanguage.GetInstance().GetLanguageName(selected_lang_type));
                StartCoroutine(_LoadGuardianBoardInfo(this.selected_guardian.GetGuardian().GetCreatureData().guardian_id, selected_lang_type, 0, sort_type));
            }
        }

        /// <summary>
        /// Entry point that lets a row send a like for its comment.
        /// </summary>
        public void SendLike(long comment_uid, int writer_uid)
        {
            StartCoroutine(_SendLike(comment_uid, writer_uid));
        }

        IEnumerator _SendLike(long comment_uid, int writer_uid)
        {
            InputModule.LayerUp();
            JsonDic ret = new JsonDic();
            yield return (StartCoroutine(GarriNex.UserRankingCollection.instance._SendLove(ret, writer_uid, comment_uid)));
            InputModule.LayerDown();
            if (ret.GetString("result") != "ok")
            {
                // The error key is translated through MultiLangTable here, unlike the other alerts
                // on this board.
                GarriNex.Popup.UI_Popup.Spawn_CommonAlert(MultiLangTable.GetString(ret.GetString("result")));
            }
            else
            {
                // Only the matching row is refreshed, from the updated comment in
                // guardian_user_comment, and no reload happens.
                ScrollBoardItem[] item_list = this.items;
                foreach (UI_MessageBoard_Item item in item_list)
                {
                    if (item.GetCommentUId() == comment_uid)
                    {
                        PaCreatureCollection.GuardianUserComment new_comment = GarriNex.UserRankingCollection.instance.guardian_user_comment.Find(writer_uid, comment_uid);
                        if (new_comment != null)
                        {
                            // The best flag is read before Setup and set again afterwards, so a
                            // pinned row stays marked.
                            bool b = item.icon_best.gameObject.activeSelf;
                            item.Setup(new_comment);
                            item.SetBest(b);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles between date and like order, updates the label and reloads page 0 in the new
        /// order with the same language.
        /// </summary>
        public void OnBtnSortLike()
        {
            if (sort_type == PaCreatureCollection.GuardianCommentSortType.date)
            {
                sort_type = PaCreatureCollection.GuardianCommentSortType.like;
                txt_sort_like.SetText(MultiLangTable.GetString("GUARDIAN_COMMENT_BOARD_VIEW_BTN_RECOMMEND"));
            }
            else if (sort_type == PaCreatureCollection.GuardianCommentSortType.like)
            {
                sort_type = PaCreatureCollection.GuardianCommentSortType.date;
                txt_sort_like.SetText(MultiLangTable.GetString("GUARDIAN_COMMENT_BOARD_VIEW_BTN_REGISTRATION"));
            }
            StartCoroutine(_LoadGuardianBoardInfo(this.selected_guardian.GetGuardian().GetCreatureData().guardian_id, selected_lang_type, 0, sort_type));
        }

        /// <summary>
        /// Opens the language picker on its own input layer and adds the extra "all" option. It
        /// also pushes a back-button depth for btn_close_popup; OnBtnClosePopup reverses all three
        /// steps.
        /// </summary>
        public void OnBtnLanguage()
        {
            InputModule.LayerUp();
            BaseControl.SetInputLayer(root_change_lang.transform, InputModule.layer);
            root_change_lang.AddExtraAllLanguage();
            root_change_lang.Setup();
            AlphaFader.PushLocalBackButtonDepth(btn_close_popup);
            root_change_lang.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each opening of the picker must be matched by exactly one call here, or the input layer
        /// and back-button depth get out of step.
        /// </summary>
        void OnBtnClosePopup(ButtonControl b)
        {
            InputModule.LayerDown();
            root_change_lang.gameObject.SetActive(false);
            AlphaFader.PopLocalBackButtonDepth(btn_close_popup);
        }

        /// <summary>
        /// A regular language stores its code, and the extra entry stores "all".
        /// </summary>
        public void OnLanguageSelected(UI_Option_LangItem item_lang)
        {
            if (item_lang.IsExtraType() == false)
            {
                selected_lang_type = item_lang.GetLangType().ToString();
                txt_lang_name.SetText(RefSysLanguage.GetInstance().GetLanguageName(selected_lang_type));
            }
            else
            {
                selected_lang_type = "all";
                txt_lang_name.SetText(MultiLangTable.GetString("GUARDIAN_COMMENT_BOARD_ALL_LANGUAGE"));
            }
            // Always loads by date, so the rows come back by date; sort_type and its label are
            // left unchanged.
            StartCoroutine(_LoadGuardianBoardInfo(selected_guardian.GetGuardian().GetCreatureData().guardian_id, selected_lang_type, 0, PaCreatureCollection.GuardianCommentSortType.date));
            // Closes the picker through the same path as its close button, so the layer and
            // back-button depth stay balanced.
            OnBtnClosePopup(null);
        }

        /// <summary>
        /// Toggles whether posts carry the player's guardian; the toggle is refused with a notice
        /// when the player has no guardian of this category.
        /// </summary>
        public void OnBtnCheckMyGuardian(ButtonControl b)
        {
            if (my_guardian == null)
            {
                GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("GUARDIAN_COMMENT_BOARD_SHOW_MY_GUARDIAN_ERROR"));
                return;
            }
            if (ms_check.gameObject.activeSelf == true)
            {
                ms_check.gameObject.SetActive(false);
            }
            else
            {
                ms_check.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Orders comments newest first. Each comparison parses reg_date with DateTime.Parse under
        /// the current culture, so every reg_date in the list must parse or Sort throws.
        /// </summary>
        public class Compare_ForDateTime : IComparer<PaCreatureCollection.GuardianUserComment>
        {
            public int Compare(PaCreatureCollection.GuardianUserComment a, PaCreatureCollection.GuardianUserComment b)
            {
                DateTime at = DateTime.Parse(a.reg_date);
                DateTime bt = DateTime.Parse(b.reg_date);
                if (at > bt)
                    return -1;
                else if (at < bt)
                    return 1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Orders comments by like count, highest first; for example, 12 against 5 returns -1, so
        /// the comment with 12 comes first, and equal counts return 0.
        /// </summary>
        public class Compare_ForLike : IComparer<PaCreatureCollection.GuardianUserComment>
        {
            public int Compare(PaCreatureCollection.GuardianUserComment a, PaCreatureCollection.GuardianUserComment b)
            {
                if (a.like > b.like)
                    return -1;
                else if (a.like < b.like)
                    return 1;
                else
                    return 0;
            }
        }
    }
}
