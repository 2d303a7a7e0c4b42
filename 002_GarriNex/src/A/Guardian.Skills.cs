using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// A guardian's element and skills, from its row of the guardian table.
	/// </summary>
	public sealed partial class Guardian
	{
		Skill[] skills;
		int skills_ref_id;

		public int GetElementType()
		{
			RefGuardian.RefGuardian_Record r = RefGuardian.GetGuardian(ref_id);
			return r != null ? r.element_type : 0;
		}

		public override Element GetElement()
		{
			return (Element)GetElementType();
		}

		public static string GetElementTypeIcon(int element_type)
		{
			return "icon/element_" + element_type;
		}

		/// <summary>
		/// The guardian's skill j (1 to 3), null where its row has none (made again once the
		/// guardian has evolved into another row).
		/// </summary>
		public Skill GetSkill(int j)
		{
			if (skills == null || skills_ref_id != ref_id)
			{
				skills = new Skill[3];
				skills_ref_id = ref_id;
				RefGuardian.RefGuardian_Record r = RefGuardian.GetGuardian(ref_id);
				if (r != null)
				{
					int[] ids = new int[] { r.skill_ref_1, r.skill_ref_2, r.skill_ref_3 };
					for (int i = 0; i < ids.Length; ++i)
					{
						if (ids[i] > 0 && i < r.skill_count)
						{
							skills[i] = new Skill(this, ids[i], level);
						}
					}
				}
			}
			if (j < 1 || j > skills.Length)
			{
				return null;
			}
			return skills[j - 1];
		}

		/// <summary>
		/// The leader skill: the first.
		/// </summary>
		public Skill GetLeaderSkill()
		{
			return GetSkill(1);
		}

		public Skill GetSkillAt(int j)
		{
			return GetSkill(j);
		}

		// 이름
		public string GetDisplayName()
		{
			return GetName();
		}

		public static string GetElementIcon(Element element)
		{
			return GetElementTypeIcon((int)element);
		}
	}
}
