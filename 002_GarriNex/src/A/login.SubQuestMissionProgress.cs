using A;
using System;
using System.Collections.Generic;

namespace A
{
    public sealed class SubQuestMissionProgress : adq
    {
        public int sub_quest_mission_cleared_count;
        public int sub_quest_mission_recieved_count;
        public int sub_quest_mission_sweep_free_count;
        public byte sub_quest_mission_sweep_goods;
        public int sub_quest_mission_sweep_cost;
        public int sub_quest_mission_sweep_amp;
        public int sub_quest_mission_sweep_max_count;
        public DateTime sub_quest_mission_midnight;
        public Dictionary<short, GarriNex.SandBox.SubQuestMission> slot = new Dictionary<short, GarriNex.SandBox.SubQuestMission>();

        /// <summary>
        /// As an iterator, nothing runs until a caller steps it. Each run passes a fresh, empty
        /// JsonDic along with _type.
        /// </summary>
        private IEnumerator<object> loop(int _type)
        {
            TelteLor.MiniJSON.JsonDic _data = new TelteLor.MiniJSON.JsonDic();
            // The single value from kyn is yielded, and then the iterator ends.
            yield return ahb.kxx().kyn(_type, _data);
        }
    } // end of class SubQuestMissionProgress

} // end of namespace A
