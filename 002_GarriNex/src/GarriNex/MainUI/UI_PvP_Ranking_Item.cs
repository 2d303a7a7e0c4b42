/*
 * Fills one leaderboard row from a PvpRankerInfo and opens that player's deck info when its button
 * is pressed. Setup sets score and rank text, scales the rank label by digit count, and picks
 * either a profile picture with nickname or a class icon with the stored name; the board's
 * MakeItem clears icon and picture first, so each row keeps only the visual its branch sets.
 */
namespace GarriNex.MainUI
{
    using TelteLor.UI;
    using TelteLor;
    using TelteLor.MiniJSON;
    using UnityEngine;

    using GarriNex.SandBox;
    using GarriNex.SNS;
    public class UI_PvP_Ranking_Item : ScrollBoardItem
    {
        //======================================================================	
        public MeshSprite icon_char;
        public PictureControl picture;
        public TextLabel user_name;
        public TextLabel ranking;
        public TextLabel score;
        public ButtonControl btn_info;
        public PvpRankerInfo rank_data;
        private float send_ready_time = 0.0f;
        //======================================================================	
        public void Awake()
        {
            // The button calls OnBtnInfo by method name on this object.
            this.btn_info.SetCallback(gameObject, "OnBtnInfo");
        }

        //======================================================================	
        void OnPool_Despawn()
        {
            RenderBase.EndAlphaFading(transform);

        }
        private void OnBtnInfo(ButtonControl b)
        {
            if(rank_data == null)
            return;
            // send_ready_time limits each row to one deck info request every two seconds.
            if (send_ready_time < Time.time)
            {
                UI_PvP.instance.ShowDeckInfo(rank_data._account_id, rank_data._account_type, rank_data._pc_uid);
                send_ready_time = Time.time + 2.0f;
            }
        }
        //----------------------------------------------------------------	
        public override void Update()
        {

            base.Update();
        }

        public void Setup(PvpRankerInfo pri)
        {
            this.rank_data = pri;

            // N0 adds group separators and no decimals, so 12345 becomes 12,345.
            score.SetText(rank_data.Score.ToString("N0"));
            ranking.SetText(rank_data.Rank.ToString("N0"));

            // Scale index by rank: up to 999 uses 0, 1000 to 99999 uses 1, 100000 and above uses
            // 2; rank 1500 uses index 1.
            if (rank_data.Rank > 99999)
            {
                ranking.transform.localScale = UI_PvP.instance.root_ranking.rank_size[2];
            }
            else if (rank_data.Rank > 999)
            {
                ranking.transform.localScale = UI_PvP.instance.root_ranking.rank_size[1];
            }
            else
            {
                ranking.transform.localScale = UI_PvP.instance.root_ranking.rank_size[0];
            }


            // In the editor the SNS lookups are skipped and every row shows the class icon and the
            // ranker's stored name.
            if (Application.isEditor)
            {
                // tex_char is indexed by class_type minus 1, so class type 1 maps to entry 0.
                icon_char.SetTexture(UI_PvP.instance.root_ranking.tex_char[(int)rank_data._class_type - 1]);
                user_name.SetTextBlocks(TextLabel.MakeTextBlocks(rank_data._name, true));
                user_name.MakeLetters();
                user_name.SetTextEllipsis();
            }
            else 
            // 팩스 친구별 프사 보여주기~
            {
                // On device a matching app friend's picture and nickname come first; otherwise the
                // player's own row is found by comparing the account id with the local character's
                // uid and returns early, and any other row falls back to the class icon.
                SNSFriend user_friend = SNSFriends.GetAppFriend(rank_data._account_id);

                if (user_friend != null)
                {
                    picture.Setup(user_friend.GetProfileImageUrl(), user_friend.GetProfileImageFilePath());
                    user_name.SetTextBlocks(TextLabel.MakeTextBlocks(user_friend.GetNickname(), true));
                    user_name.MakeLetters();
                    user_name.SetTextEllipsis();
                }
                else
                {
                    if (SNSLocalUser.IsValid() && (string)pri._account_id == MainControl.instance.GetCharModel().char_data.uid)
                    {
                        picture.Setup(SNSLocalUser.GetProfileImageUrl(), SNSLocalUser.GetProfileImageFilePath());
                        user_name.SetTextBlocks(TextLabel.MakeTextBlocks(SNSLocalUser.GetNickname(), true));
                        user_name.MakeLetters();
                        user_name.SetTextEllipsis();
                        return;
                    }
                    icon_char.SetTexture(UI_PvP.instance.root_ranking.tex_char[(int)rank_data._class_type - 1]);
                    user_name.SetTextBlocks(TextLabel.MakeTextBlocks(rank_data._name, true));
                    user_name.MakeLetters();
                    user_name.SetTextEllipsis();
                }
            }


        }
    }
}
