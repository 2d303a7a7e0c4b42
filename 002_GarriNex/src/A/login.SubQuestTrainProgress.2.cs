using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// The daily (train) quests under the names the sub quest screen uses (UserSubTrainQuest):
    /// the quests by slot and when they are drawn again (the server's next midnight).
    /// </summary>
    public sealed partial class SubQuestTrainProgress : adq
    {
        public Dictionary<short, GarriNex.SandBox.SubTrainQuest> quests { get { return this.train_quest; } }

        public DateTime reset_time { get { return this.sub_quest_train_midnight; } }
    }
}
