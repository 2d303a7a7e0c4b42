using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The skill as the evolution board's tooltip reads it: the skill a later grade brings, its
	/// name, level, passive mark and cool turns.
	/// </summary>
	public sealed partial class auz
	{
		public void roj(int ref_id, int level)
		{
			this.ref_id = ref_id;
			this.level = level;
		}

		// 이름
		public string tif()
		{
			return RefGameText.GetName(ref_id);
		}

		public int tim()
		{
			return level;
		}

		public bool tii()
		{
			return IsPassive();
		}

		/// <summary>
		/// The description's figures: each attribute's value at the skill's level (its first
		/// parameter, more by the second for each level, as the power grows).
		/// </summary>
		public object[] tib()
		{
			RefSkillActiveSub.RefSkillActiveSub_Record[] subs = GetActiveSubRecords();
			object[] values = new object[subs.Length];
			for (int i = 0; i < subs.Length; ++i)
			{
				values[i] = (int)(subs[i].attr_param1 + subs[i].attr_param2 * (level - 1));
			}
			return values;
		}

		// 쿨 턴
		public int ron()
		{
			RefSkillActive.RefSkillActive_Record r = GetRef();
			return r != null ? r.cooltime_turn : 0;
		}
	}
}
