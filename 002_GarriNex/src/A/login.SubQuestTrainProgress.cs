using A;
using System;
using System.Collections.Generic;

namespace A
{
    public sealed partial class SubQuestTrainProgress : ModelData
    {
        /// <summary>
        /// These counts are short, not int as in SubQuestMissionProgress, so values above 32767
        /// cannot be held.
        /// </summary>
        public short sub_quest_train_cleared_count;
        public short sub_quest_train_recieved_count;
        public byte sub_quest_train_sweep_goods;
        public int sub_quest_train_sweep_free_count;
        public int sub_quest_train_sweep_cost;
        public int sub_quest_train_sweep_amp;
        public DateTime sub_quest_train_midnight;
        /// <summary>
        /// Keyed by short, the same type as SubTrainQuest.slot_index.
        /// </summary>
        public Dictionary<short, GarriNex.SandBox.SubTrainQuest> train_quest = new Dictionary<short, GarriNex.SandBox.SubTrainQuest>();

        /// <summary>
        /// Updates the slots the server sent in place (their revision moves, so their rows redraw);
        /// a null list changes nothing.
        /// </summary>
        public void ParseTrainQuests(List<object> user_sub_train_quest)
        {
            if (user_sub_train_quest == null)
            {
                return;
            }
            foreach (TelteLor.MiniJSON.JsonDic _data in user_sub_train_quest)
            {
                GarriNex.SandBox.SubTrainQuest quest;
                if (!this.train_quest.TryGetValue((short)_data.GetInt("slot_index"), out quest))
                {
                    quest = new GarriNex.SandBox.SubTrainQuest();
                }
                quest.Parse(_data);
                this.train_quest[quest.slot_index] = quest;
            }
            this.revision += 1;
        }
    } // end of class SubQuestTrainProgress

} // end of namespace A
