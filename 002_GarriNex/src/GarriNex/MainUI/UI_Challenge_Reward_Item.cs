/*
 * Fills one row of a reward list with a rank caption, a reward icon and an amount or item. The row
 * can be filled from a challenge-mode rank reward, a PvP reward table record, or a weekly
 * new-challenge reward id looked up in its table. Each overload turns a rank type and a min/max
 * pair into a localized caption in the same way. Each overload then picks an icon from the shared
 * UI_Challenge_Reward.instance.reward_icon array by reward type. Only the PvP overload can instead
 * show an item's name, icon, grade frame and count.
 */
namespace GarriNex.MainUI
{
    using A;
    using TelteLor.Scene;
    using TelteLor.UI;
    using GarriNex.SandBox;
    using UnityEngine;
    using ChallengeModeData = A.ChallengeMode;
    using ItemTable = GarriNex.SandBox.RefItem;
    using ItemGradeHelper = A.GameItem;

    public class UI_Challenge_Reward_Item : ScrollBoardItem
    {
        public TextLabel txt_rank;
        public TextLabel txt_reward;
        public TextLabel txt_item_count;
        public TextLabel txt_item_name;
        public ButtonControl btn_reward;
        /// <summary>
        /// Gets its textures from UI_Challenge_Reward.instance.reward_icon, so that shared instance
        /// must be set, and its array must reach index 4 for the PvP path below.
        /// </summary>
        public MeshSprite icon_reward;
        public MeshSprite ms_item_icon;
        public MeshSprite ms_item_base;

        /// <summary>
        /// Writes the rank caption and picks the icon, then always writes the reward amount,
        /// whatever the reward type is.
        /// </summary>
        public void Setup(ChallengeModeData.RankReward cmr)
        {
            int num;
            int num2;
            num = cmr.GetRankType();
            // Type 1 is a ranking, 2 a top rate and 3 a join count; any other type leaves txt_rank
            // with whatever text it already held.
            switch (num)
            {
                case 1:
                    // Equal bounds collapse to the single-value string showing the max: min 3 and
                    // max 3 give RANKING_1 with 3, while min 4 and max 10 give RANKING_2 with 4
                    // and 10.
                    if (cmr.GetRankMin() == cmr.GetRankMax())
                    {
                        this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_1"), cmr.GetRankMax()));
                    }
                    else
                    {
                        this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_2"), cmr.GetRankMin(), cmr.GetRankMax()));
                    }
                    break;
                case 2:
                    if (cmr.GetRankMin() == cmr.GetRankMax())
                    {
                        this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_1"), cmr.GetRankMax()));
                    }
                    else
                    {
                        this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_2"), cmr.GetRankMin(), cmr.GetRankMax()));
                    }
                    break;
                case 3:
                    // The join-count caption formats only the lower bound; the max is not shown.
                    this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_JOIN_COUNT"), cmr.GetRankMin()));
                    break;
            }
            num2 = cmr.GetRewardType();
            // A reward type other than 1 or 2 leaves icon_reward on its current texture, but the
            // amount below is still set.
            switch (num2)
            {
                case 1:
                    this.icon_reward.SetTexture(UI_Challenge_Reward.instance.reward_icon[0]);
                    break;
                case 2:
                    this.icon_reward.SetTexture(UI_Challenge_Reward.instance.reward_icon[1]);
                    break;
            }
            // "N0" adds group separators and drops decimals using the current culture, so 1234567
            // shows as 1,234,567 under an English culture.
            this.txt_reward.SetText(cmr.GetRewardAmount().ToString("N0"));
        }

        /// <summary>
        /// Builds the rank caption by the same rules as the other overload, then shows either a
        /// counted currency with its icon or an item found by id.
        /// </summary>
        public void Setup(RefPvpReward.RefPvpReward_Record rprr)
        {
            ItemTable.RefItem_Record item;
            switch (rprr.rank_type)
            {
                case 1:
                    if (rprr.rank_min == rprr.rank_max)
                    {
                        this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_1"), rprr.rank_max));
                    }
                    else
                    {
                        this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_2"), rprr.rank_min, rprr.rank_max));
                    }
                    break;
                case 2:
                    if (rprr.rank_min == rprr.rank_max)
                    {
                        this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_1"), rprr.rank_max));
                    }
                    else
                    {
                        this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_2"), rprr.rank_min, rprr.rank_max));
                    }
                    break;
                case 3:
                    this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_JOIN_COUNT"), rprr.rank_min));
                    break;
            }
            // Both labels are hidden first so each branch turns on only what it uses; an item id
            // that is not found returns with both still hidden.
            this.txt_reward.gameObject.SetActive(false);
            this.txt_item_name.gameObject.SetActive(false);
            // Types 10, 20, 30, 40 and 70 map to reward_icon indices 1, 2, 0, 3 and 4 and return
            // early, so the item sprites and txt_item_count keep whatever state they had.
            switch (rprr.reward_type)
            {
                case 10:
                    this.txt_reward.gameObject.SetActive(true);
                    this.txt_reward.SetText(rprr.reward_param1.ToString("N0"));
                    this.icon_reward.SetTexture(UI_Challenge_Reward.instance.reward_icon[1]);
                    return;
                case 20:
                    this.txt_reward.gameObject.SetActive(true);
                    this.txt_reward.SetText(rprr.reward_param1.ToString("N0"));
                    this.icon_reward.SetTexture(UI_Challenge_Reward.instance.reward_icon[2]);
                    return;
                case 30:
                    this.txt_reward.gameObject.SetActive(true);
                    this.txt_reward.SetText(rprr.reward_param1.ToString("N0"));
                    this.icon_reward.SetTexture(UI_Challenge_Reward.instance.reward_icon[0]);
                    return;
                case 40:
                    this.txt_reward.gameObject.SetActive(true);
                    this.txt_reward.SetText(rprr.reward_param1.ToString("N0"));
                    this.icon_reward.SetTexture(UI_Challenge_Reward.instance.reward_icon[3]);
                    return;
                case 70:
                    this.txt_reward.gameObject.SetActive(true);
                    this.txt_reward.SetText(rprr.reward_param1.ToString("N0"));
                    this.icon_reward.SetTexture(UI_Challenge_Reward.instance.reward_icon[4]);
                    return;
            }
            // For every other reward type, reward_param1 is read as an item id and reward_param2
            // as its count.
            item = ItemTable.Find(rprr.reward_param1);
            if (item == null)
            {
                return;
            }
            this.txt_item_name.gameObject.SetActive(true);
            this.txt_item_name.SetText(RefGameText.GetName(item.name_id));
            this.ms_item_icon.SetTexture(item.icon, AssetType.AssetBundle);
            // The item's grade, cast to int, selects the base frame texture drawn behind the icon.
            this.ms_item_base.SetTexture(ItemGradeHelper.GetGradeBaseTexture((int)item.grade), AssetType.AssetBundle);
            // The count is shown only above 1: a reward_param2 of 1 hides the label, while 5 shows
            // "5".
            if (rprr.reward_param2 > 1)
            {
                this.txt_item_count.gameObject.SetActive(true);
                this.txt_item_count.SetText(rprr.reward_param2.ToString());
            }
            else
            {
                this.txt_item_count.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reads the record for reward_ref_id from the table's shared instance. Only rank types 1
        /// and 2 are handled, with no join-count case, so any other type leaves the rank text
        /// unchanged.
        /// </summary>
        public void Setup_NewChallenge(int reward_ref_id)
        {
            RefNewChallengeModeWeeklyReward.RefNewChallengeModeWeeklyReward_Record record;
            int num;
            record = RefNewChallengeModeWeeklyReward.GetInstance().Get(reward_ref_id);
            num = record.rank_type;
            if (num == 1)
            {
                if (record.rank_min == record.rank_max)
                {
                    this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_1"), record.rank_max));
                }
                else
                {
                    this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_2"), record.rank_min, record.rank_max));
                }
            }
            else if (num == 2)
            {
                if (record.rank_min == record.rank_max)
                {
                    this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_1"), record.rank_max));
                }
                else
                {
                    this.txt_rank.SetText(string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_2"), record.rank_min, record.rank_max));
                }
            }
            num = record.reward_type;
            // Uses the same icon mapping as the rank-reward overload: type 1 selects index 0 and
            // type 2 selects index 1.
            switch (num)
            {
                case 1:
                    this.icon_reward.SetTexture(UI_Challenge_Reward.instance.reward_icon[0]);
                    break;
                case 2:
                    this.icon_reward.SetTexture(UI_Challenge_Reward.instance.reward_icon[1]);
                    break;
            }
            this.txt_reward.SetText(record.reward_param1.ToString("N0"));
        }
    }
}
