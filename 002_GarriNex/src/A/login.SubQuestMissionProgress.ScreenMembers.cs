using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// The reward for rewarding enough sub quest missions of the day: how many are rewarded
    /// (sll/sku), how many it takes (slm/skv), whether it is taken (sln/skw) and what it is: type
    /// (slo/skx), ref id (slp/sky) and amount (slq/skz), under both names the callers use.
    /// </summary>
    public sealed partial class SubQuestMissionProgress : ModelData
    {
        public int complete_goal_count;
        public int complete_reward_received;
        public int complete_reward_type;
        public int complete_reward_ref_id;
        public int complete_reward_value;

        /// <summary>
        /// A _user_sub_quest_mission_complete record.
        /// </summary>
        public void ParseComplete(TelteLor.MiniJSON.JsonDic _data)
        {
            if (_data == null)
            {
                return;
            }
            this.sub_quest_mission_recieved_count = _data.GetInt("recieved_count");
            this.complete_goal_count = _data.GetInt("goal_count");
            this.complete_reward_received = _data.GetInt("received");
            this.complete_reward_type = _data.GetInt("reward_type");
            this.complete_reward_ref_id = _data.GetInt("reward_ref_id");
            this.complete_reward_value = _data.GetInt("reward_value");
            this.revision += 1;
        }

        public int sll { get { return this.sub_quest_mission_recieved_count; } }
        public int slm { get { return this.complete_goal_count; } }
        public int sln { get { return this.complete_reward_received; } }
        public int slo { get { return this.complete_reward_type; } }
        public int slp { get { return this.complete_reward_ref_id; } }
        public int slq { get { return this.complete_reward_value; } }

        // UserSubQuest / UserSubMissionQuest (UI_SubQuest): 미션, 완료 보상, 초기화 시각
        public Dictionary<short, GarriNex.SandBox.SubQuestMission> missions { get { return this.slot; } }

        public Dictionary<short, GarriNex.SandBox.SubMissionQuest> quests
        {
            get
            {
                Dictionary<short, GarriNex.SandBox.SubMissionQuest> list = new Dictionary<short, GarriNex.SandBox.SubMissionQuest>();
                foreach (KeyValuePair<short, GarriNex.SandBox.SubQuestMission> pair in this.slot)
                {
                    list.Add(pair.Key, pair.Value);
                }
                return list;
            }
        }

        // sub_quest_v2의 미션 목록
        public Dictionary<short, GarriNex.SandBox.SubMissionQuest> slb { get { return this.quests; } }

        // 전투 결과: 맵과 대상이 맞는 수락한 미션의 수를 목표까지 올린다
        public void CountBattleResult(int map_ref_id, int target_ref_id)
        {
            foreach (GarriNex.SandBox.SubQuestMission mission in this.slot.Values)
            {
                if (mission.accepted == 1 && mission.map_ref_id == map_ref_id && mission.target_ref_id == target_ref_id && mission.current_count < mission.goal_count)
                {
                    mission.current_count += 1;
                }
            }
            this.revision += 1;
        }

        public void sld(int map_ref_id, int target_ref_id)
        {
            this.CountBattleResult(map_ref_id, target_ref_id);
        }

        public int complete_count { get { return this.sll; } }
        public int max_complete_count { get { return this.slm; } }
        public int reward_state { get { return this.sln; } }
        public GarriNex.SandBox.RewardType reward_type { get { return (GarriNex.SandBox.RewardType)this.slo; } }
        public int reward_ref_id { get { return this.slp; } }
        public int reward_amount { get { return this.slq; } }
        public DateTime reset_time { get { return this.sub_quest_mission_midnight; } }

        // 목표에 이른 미션의 수 (필드의 이름 MissionData.GetMissionCount)
        public int GetMissionCount()
        {
            return this.sub_quest_mission_cleared_count;
        }

        public int sku { get { return this.sll; } }
        public int skv { get { return this.slm; } }
        public int skw { get { return this.sln; } }
        public int skx { get { return this.slo; } }
        public int sky { get { return this.slp; } }
        public int skz { get { return this.slq; } }
    }
}
