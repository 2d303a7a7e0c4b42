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
		protected Dictionary<int, auz> skills = new Dictionary<int, auz>();

		public void Add(auz skill)
		{
			skills[skill.ref_id] = skill;
		}

		public auz Get(int ref_id)
		{
			auz skill;
			skills.TryGetValue(ref_id, out skill);
			return skill;
		}

		public auz GetSkillById(int ref_id)
		{
			return Get(ref_id);
		}

		public IEnumerable<auz> GetAll()
		{
			return skills.Values;
		}

		/// <summary>
		/// The skills by their step (the ref id), as the deck board's skill list reads them.
		/// </summary>
		public Dictionary<int, auz> GetAllSkillList()
		{
			return new Dictionary<int, auz>(skills);
		}
	}
}
