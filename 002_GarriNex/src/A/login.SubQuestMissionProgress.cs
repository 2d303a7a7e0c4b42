/*
 * Keeps sub-quest mission progress read from JSON dictionaries. Parse sets the counters, the sweep
 * settings and the next reset time from a progress record. ParseMissions builds a mission for each
 * element and stores it by slot index. Each call raises revision, so any code comparing revision
 * sees a change even when the values are the same.
 */
using A;
using System;
using System.Collections.Generic;

namespace A
{
    public sealed partial class SubQuestMissionProgress : ModelData
    {
        public int sub_quest_mission_cleared_count;
        public int sub_quest_mission_recieved_count;
        public int sub_quest_mission_sweep_free_count;
        /// <summary>
        /// Kept as a byte: the int read from JSON is cast unchecked, so 260 would become 4.
        /// </summary>
        public byte sub_quest_mission_sweep_goods;
        public int sub_quest_mission_sweep_cost;
        public int sub_quest_mission_sweep_amp;
        public int sub_quest_mission_sweep_max_count;
        /// <summary>
        /// Read with DateTime.Parse under the current culture, so a string it can't read throws
        /// FormatException and leaves the fields set before it already changed.
        /// </summary>
        public DateTime sub_quest_mission_midnight;
        public Dictionary<short, GarriNex.SandBox.SubQuestMission> slot = new Dictionary<short, GarriNex.SandBox.SubQuestMission>();

        /// <summary>
        /// The counts, the sweep values and the next reset from a _user_sub_quest_mission_progress
        /// record.
        /// </summary>
        public void Parse(TelteLor.MiniJSON.JsonDic _data)
        {
            this.sub_quest_mission_cleared_count = _data.GetInt("sub_quest_mission_cleared_count");
            this.sub_quest_mission_recieved_count = _data.GetInt("sub_quest_mission_recieved_count");
            this.sub_quest_mission_sweep_free_count = _data.GetInt("sub_quest_mission_sweep_free_count");
            this.sub_quest_mission_sweep_goods = (byte)_data.GetInt("sub_quest_mission_sweep_goods");
            this.sub_quest_mission_sweep_cost = _data.GetInt("sub_quest_mission_sweep_cost");
            this.sub_quest_mission_sweep_amp = _data.GetInt("sub_quest_mission_sweep_amp");
            this.sub_quest_mission_sweep_max_count = _data.GetInt("sub_quest_mission_sweep_max_count");
            this.sub_quest_mission_midnight = DateTime.Parse(_data.GetString("sub_quest_mission_midnight"));
            this.revision += 1;
        }

        /// <summary>
        /// Replaces the slots the server sent; a null list changes nothing.
        /// </summary>
        public void ParseMissions(List<object> user_sub_quest_mission)
        {
            if (user_sub_quest_mission == null)
            {
                return;
            }
            // The foreach casts each element to JsonDic, so an element of any other type throws
            // InvalidCastException.
            foreach (TelteLor.MiniJSON.JsonDic _data in user_sub_quest_mission)
            {
                GarriNex.SandBox.SubQuestMission mission = new GarriNex.SandBox.SubQuestMission();
                mission.Parse(_data);
                // Assigning through the indexer means a slot index sent twice keeps the later
                // mission. Slots absent from the list stay as they were.
                this.slot[mission.slot_index] = mission;
            }
            this.revision += 1;
        }

        private IEnumerator<object> loop(int _type)
        {
            // As an iterator, nothing runs until it is first advanced. The request then goes out
            // with _type and an empty JsonDic.
            TelteLor.MiniJSON.JsonDic _data = new TelteLor.MiniJSON.JsonDic();
            // The single value from load_user_sub_quest_mission_progress_req is yielded, and then the iterator ends.
            yield return GameServerClient.GetInstance().load_user_sub_quest_mission_progress_req(_type, _data);
        }
    } // end of class SubQuestMissionProgress

} // end of namespace A
