using System.Collections.Generic;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The skills a character fights with, by ref id: the default skill of its class and those it
	/// has learned, each at its level.
	/// </summary>
	public class SkillDataContainer
	{
		protected Dictionary<int, Skill> skills = new Dictionary<int, Skill>();

		public void Add(Skill skill)
		{
			skills[skill.ref_id] = skill;
		}

		public Skill Get(int ref_id)
		{
			Skill skill;
			skills.TryGetValue(ref_id, out skill);
			return skill;
		}

		public Skill GetSkillById(int ref_id)
		{
			return Get(ref_id);
		}

		public IEnumerable<Skill> GetAll()
		{
			return skills.Values;
		}

		/// <summary>
		/// The skills by their step (the ref id), as the deck board's skill list reads them.
		/// </summary>
		public Dictionary<int, Skill> GetAllSkillList()
		{
			return new Dictionary<int, Skill>(skills);
		}
	}
}
