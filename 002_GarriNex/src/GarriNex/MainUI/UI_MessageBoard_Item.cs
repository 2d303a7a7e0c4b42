/*
 * One row in the guardian message board's scrolling list. Setup fills the labels from a
 * CommentInfo, sizes the row to the message's line count, and shows the delete and detail buttons
 * only when they apply. Start binds the three buttons to OnBtnLike, OnBtnDelete and OnBtnDetail,
 * which pass the stored comment's ids to the board, a delete popup or the other-user view. The
 * stored comment stays null until Setup runs.
 */
using TelteLor.UI;
using UnityEngine;
using GarriNex.Popup;
using GuardianBoardData = A.Guardian; // a comment is the guardian's CommentInfo (GameData is a class, no namespace)

namespace GarriNex.MainUI
{
    public class UI_MessageBoard_Item : ScrollBoardItem
    {
        /// <summary>
        /// Hides the inherited board member; Setup grows this frame's size.y for long messages.
        /// </summary>
        new public FrameBoard board;
        public TextLabel txt_level;
        public TextLabel txt_name;
        public TextLabel txt_message;
        public TextLabel txt_like_count;
        public Transform pivot;
        public MeshSprite icon_best;

        public ButtonControl btn_like;
        public ButtonControl btn_delete;
        public ButtonControl btn_detail;

        /// <summary>
        /// This and init_size_y are the base sizes for a message of up to two lines.
        /// </summary>
        public float init_height;
        public float init_size_y;

        Vector3 or_scale;

        int revision_id = 0;
        int like_count = 0;
        GuardianBoardData.CommentInfo guardian_comment_info = null;

        public UI_MessageBoard_Item() { }

        public override void Start()
        {
            base.Start();
            // The handlers are named by string, so these names must match the public methods
            // below.
            btn_like.SetCallback(gameObject, "OnBtnLike");
            btn_delete.SetCallback(gameObject, "OnBtnDelete");
            btn_detail.SetCallback(gameObject, "OnBtnDetail");
        }

        public void SetBest(bool b)
        {
            icon_best.gameObject.SetActive(b);
        }

        public void Setup(GuardianBoardData.CommentInfo comment_data)
        {
            guardian_comment_info = comment_data;

            // Setup always hides the best icon, so SetBest has to be called after Setup to show
            // it.
            icon_best.gameObject.SetActive(false);

            txt_name.SetTextBlocks(TextLabel.MakeTextBlocks(guardian_comment_info.user_name, false));
            txt_name.SetTextEllipsis();

            txt_level.SetText(guardian_comment_info.user_level.ToString("N0"));

            txt_message.SetTextBlocks(TextLabel.MakeTextBlocks(guardian_comment_info.message, false));
            // Letters are built so the line count can be measured before the row is sized.
            txt_message.MakeLetters();
            int nLine = txt_message.GetTextBlockLineCounts();
            txt_message.SetText(guardian_comment_info.message);
            // For a 5-line message, 3 extra lines give board.size.y = init_size_y + 1.5 and
            // target_height = init_height + 0.0492.
            if(nLine > 2)
            {
                board.size.y = init_size_y + ((float)(nLine-2) * 0.5f);
                target_height = init_height + ((float)(nLine - 2) * 0.0164f);
                height = target_height;
            }
            else
            {
                board.size.y = init_size_y;
                target_height = init_height;
                height = target_height;
            }

            // Delete is offered only on the player's own comments, matched by user id.
            if (comment_data.user_id == UserDataManager.instance.GetMyInfo().UserId)
            {
                btn_delete.gameObject.SetActive(true);
            }
            else
            {
                btn_delete.gameObject.SetActive(false);
            }

            // Detail needs both a nonzero guardian uid and guardian_info.
            if(comment_data.guardian_uid != 0 && comment_data.guardian_info != null)
            {
                btn_detail.gameObject.SetActive(true);
            }
            else
            {
                btn_detail.gameObject.SetActive(false);
            }

            // like_count is assigned only here, so the shown count changes only on the next Setup.
            like_count = guardian_comment_info.like_count;
            txt_like_count.SetText(like_count.ToString("N0"));
        }

        public void OnBtnLike()
        {
            // The like goes through the board singleton, with the author's user id alongside the
            // comment id.
            UI_GuardianMessageBoard.instance.SendLike(guardian_comment_info.comment_uid, guardian_comment_info.user_id);
        }

        public void OnBtnDelete()
        {
            UI_Popup.Spawn_DeleteComment(guardian_comment_info.comment_uid);
        }

        public void OnBtnDetail()
        {
            if (guardian_comment_info.guardian_info != null)
            {
                UI_OtherUserInfo.instance.Show();
                UI_OtherUserInfo.instance.LoadOtherUserGuardian(guardian_comment_info.guardian_info, guardian_comment_info.user_level, guardian_comment_info.guardian_level, guardian_comment_info.user_name);
                // Hides the board's input control while the other user's guardian view is open.
                UI_GuardianMessageBoard.instance.input_ctrl.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Returns 0 when no comment has been set up.
        /// </summary>
        public long GetCommentUId()
        {
            if (guardian_comment_info != null)
            {
                return guardian_comment_info.comment_uid;
            }
            else
            {
                return 0;
            }
        }
    }
}
