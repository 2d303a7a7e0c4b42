using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// The daily (train) quests under the names the sub quest screen uses (UserSubTrainQuest):
    /// the quests by slot and when they are drawn again (the server's next midnight), and the reward for
    /// rewarding them all (DailyQuestInfo).
    /// </summary>
    public sealed partial class SubQuestTrainProgress : ModelData
    {
        public Dictionary<short, GarriNex.SandBox.SubTrainQuest> quests { get { return this.train_quest; } }

        public DateTime reset_time { get { return this.sub_quest_train_midnight; } }

        // DailyQuestInfo (UI_DailyQuest_Item): 일일 퀘스트 모두 보상 받을 때의 보상
        public Dictionary<short, GarriNex.SandBox.SubTrainQuest> sub_train_quest { get { return this.train_quest; } }
        public int daily_reward_type;
        public int daily_reward_ref_id;
        public int daily_reward_value;
        public int recieved_daily_reward;

        /// <summary>
        /// A _user_sub_train_quest_daily record: the reward and whether it is taken.
        /// </summary>
        public void ParseDaily(TelteLor.MiniJSON.JsonDic _data)
        {
            if (_data == null)
            {
                return;
            }
            this.daily_reward_type = _data.GetInt("reward_type");
            this.daily_reward_ref_id = _data.GetInt("reward_ref_id");
            this.daily_reward_value = _data.GetInt("reward_value");
            this.recieved_daily_reward = _data.GetInt("received");
            this.revision += 1;
        }
    }
}
