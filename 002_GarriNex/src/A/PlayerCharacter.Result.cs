using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The character as the common result reads it (PC_Data): how far its exp is into the level,
	/// its guardian set and the user's guardians.
	/// </summary>
	public sealed partial class PlayerCharacter
	{
		/// <summary>
		/// 0 to 1 (a level takes level * pc_exp_per_level); full at the level cap.
		/// </summary>
		public float exp_percent
		{
			get
			{
				if (this.level >= GameConstants.GetInstance().GetInt("pc_max_level"))
					return 1f;
				return (float)this.exp / (this.level * (long)RefConstant.GetInstance().GetDouble("pc_exp_per_level"));
			}
		}

		public SkillSlotData guardian
		{
			get { return GetSlotSets(); }
		}

		public GarriNex.GuardianManager guard
		{
			get { return GarriNex.GuardianManager.instance; }
		}
	}
}
