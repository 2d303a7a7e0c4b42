using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The skill as the evolution board's tooltip reads it: the skill a later grade brings, its
	/// name, level, passive mark and cool turns.
	/// </summary>
	public sealed partial class Skill
	{
		public void SetRefIdAndLevel(int ref_id, int level)
		{
			this.ref_id = ref_id;
			this.level = level;
		}

		// 이름
		public string GetSkillName()
		{
			return RefGameText.GetName(ref_id);
		}

		public int GetSkillLevel()
		{
			return level;
		}

		public bool IsPassiveSkill()
		{
			return IsPassive();
		}

		// 쿨 턴
		public int ron()
		{
			RefSkillActive.RefSkillActive_Record r = GetRef();
			return r != null ? r.cooltime_turn : 0;
		}
	}
}
