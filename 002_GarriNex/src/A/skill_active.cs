using System.Collections.Generic;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// A character's skills: every skill of its class in the skill table, with the levels of its
	/// skill_active entries (skill_ref_id, level). The points put into them are the used points.
	/// </summary>
	public sealed class skill_active : ModelData
	{
		public int used_point;
		private List<skill_active_data> skills = new List<skill_active_data>();

		/// <summary>
		/// Rebuilds the list from the class's skills in table order by slot (Sort_By_Visual), each
		/// with its learned level; a learned skill the table does not hold still counts its points.
		/// </summary>
		public void Setup(int class_type, List<object> skill_active_list)
		{
			Dictionary<int, int> levels = new Dictionary<int, int>();
			this.used_point = 0;
			if (skill_active_list != null)
			{
				foreach (JsonDic learned in skill_active_list)
				{
					levels[learned.GetInt("skill_ref_id")] = learned.GetInt("level");
					this.used_point += learned.GetInt("level");
				}
			}

			List<RefSkillActive.RefSkillActive_Record> records = new List<RefSkillActive.RefSkillActive_Record>();
			foreach (RefSkillActive.RefSkillActive_Record record in RefSkillActive.GetInstance()._table_data.Values)
			{
				if (record.assoc_class == class_type)
				{
					records.Add(record);
				}
			}
			records.Sort(new RefSkillActive.Sort_By_Visual());

			Dictionary<int, skill_active_data> old = new Dictionary<int, skill_active_data>();
			foreach (skill_active_data s in this.skills)
			{
				old[s.ref_id] = s;
			}
			this.skills.Clear();
			foreach (RefSkillActive.RefSkillActive_Record record in records)
			{
				int level = 0;
				levels.TryGetValue(record.ref_id, out level);
				skill_active_data s = null;
				if (old.TryGetValue(record.ref_id, out s))
				{
					if (s.skill_level != level)
					{
						s.skill_level = level;
						s.revision += 1;
					}
				}
				else
				{
					s = new skill_active_data(record, level);
				}
				this.skills.Add(s);
			}
			this.revision += 1;
		}

		/// <summary>
		/// The skills the board shows: the active ones, and the passive ones too when asked.
		/// </summary>
		public skill_active_data[] GetVisibleSkillList(bool with_passive)
		{
			List<skill_active_data> list = new List<skill_active_data>();
			foreach (skill_active_data s in this.skills)
			{
				if (with_passive || !s.b_passive)
				{
					list.Add(s);
				}
			}
			return list.ToArray();
		}

		public skill_active_data[] GetPassiveSkillList()
		{
			List<skill_active_data> list = new List<skill_active_data>();
			foreach (skill_active_data s in this.skills)
			{
				if (s.b_passive)
				{
					list.Add(s);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// The skill's training under way; skills are learned at once here, so none is.
		/// </summary>
		public training_dummy FindTraining(int skill_id)
		{
			return null;
		}

		// 투자한 포인트
		public int GetPickedPoint()
		{
			return this.used_point;
		}
	}
}
