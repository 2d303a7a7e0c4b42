using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// A skill in training (the skill book's training dummy): the skill's record, with its time to
	/// learn, and the state of an enchant on it.
	/// </summary>
	public sealed class training_dummy : ModelData
	{
		public RefSkillActive.RefSkillActive_Record ref_data;
		public bool is_enchant_lock;
		public int enchant_error_type;
		public bool can_continue_enchant;
	}
}
