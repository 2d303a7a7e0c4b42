/*
 * Models one sub-quest mission slot. Parse copies the slot index, the mission type, the map and
 * target ids, the progress counts, the acceptance and reward flags and the reward, then raises
 * revision.
 */
using A;

namespace GarriNex.SandBox
{
    public class SubMissionQuest : ModelData
    {
        public short slot_index;
        public short mission_type;
        public int map_ref_id;
        public int target_ref_id;
        public short current_count;
        public short goal_count;
        public byte accepted;
        public byte recieved_reward;
        public int reward_type;
        public int reward_ref_id;
        public int reward_value;

        public void Parse(TelteLor.MiniJSON.JsonDic _data)
        {
            // The short and byte casts keep only the low bits, so a goal_count of 70000 would
            // become 4464.
            this.slot_index = (short)_data.GetInt("slot_index");
            this.mission_type = (short)_data.GetInt("mission_type");
            this.map_ref_id = _data.GetInt("map_ref_id");
            this.target_ref_id = _data.GetInt("target_ref_id");
            this.current_count = (short)_data.GetInt("current_count");
            this.goal_count = (short)_data.GetInt("goal_count");
            this.accepted = (byte)_data.GetInt("accepted");
            this.recieved_reward = (byte)_data.GetInt("recieved_reward");
            this.reward_type = _data.GetInt("reward_type");
            this.reward_ref_id = _data.GetInt("reward_ref_id");
            this.reward_value = _data.GetInt("reward_value");

            // Raised on every parse, even when nothing changed.
            this.revision += 1;
        }
    }
}
