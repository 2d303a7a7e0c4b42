/*
 * Models one training sub-quest slot. Parse copies the slot index, the training id and type, the
 * progress counts, the acceptance and reward flags and the reward from JSON, then raises revision.
 */
using A;

namespace GarriNex.SandBox
{
    public class SubTrainQuest : ModelData
    {
        public short slot_index;
        public int train_ref_id;
        public short train_type;
        public short current_count;
        public short goal_count;
        public byte accepted;
        public byte recieved_reward;
        public int reward_type;
        public int reward_ref_id;
        public int reward_value;

        public void Parse(TelteLor.MiniJSON.JsonDic _data)
        {
            this.slot_index = (short)_data.GetInt("slot_index");
            this.train_ref_id = _data.GetInt("train_ref_id");
            this.train_type = (short)_data.GetInt("train_type");
            this.current_count = (short)_data.GetInt("current_count");
            this.goal_count = (short)_data.GetInt("goal_count");
            // Stored as bytes through an unchecked cast, so a value of 256 would read as 0.
            this.accepted = (byte)_data.GetInt("accepted");
            this.recieved_reward = (byte)_data.GetInt("recieved_reward");
            this.reward_type = _data.GetInt("reward_type");
            this.reward_ref_id = _data.GetInt("reward_ref_id");
            this.reward_value = _data.GetInt("reward_value");

            // Raised on every parse, so an in-place update still shows a change.
            this.revision += 1;
        }
    }
}
