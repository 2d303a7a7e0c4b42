using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The guardian as a member view shows it: the runes it wears (its record's "runes", item
	/// records each with its slot, 1 to 3), its skills by slot, its type group, and the skills its
	/// later grades bring (view_data).
	/// </summary>
	public sealed partial class Guardian
	{
		Dictionary<int, GameItem> runes = new Dictionary<int, GameItem>();

		void ParseRunes(List<object> list)
		{
			runes.Clear();
			if (list == null)
			{
				return;
			}
			foreach (JsonDic rune in list)
			{
				runes[rune.GetInt("slot")] = new GameItem(rune);
			}
		}

		/// <summary>
		/// The rune in the slot (1 to 3); null when the slot is empty.
		/// </summary>
		public GameItem GetRune(int slot)
		{
			GameItem rune;
			return runes.TryGetValue(slot, out rune) ? rune : null;
		}

		// 기본 스킬: 첫 슬롯
		public Skill GetBasicSkill()
		{
			return GetSkill(1);
		}

		// 진화 스킬: 슬롯 2, 3
		public Skill GetEvolveSkill(int slot)
		{
			return GetSkill(slot);
		}

		// 타입 그룹
		public int GetGroup()
		{
			return GetGuardianGroup();
		}

		/// <summary>
		/// The skills the guardian's later grades (its evolution group upward from the grade above
		/// its own) bring to each slot, for a view of the guardian: Init with the guardian, then Get
		/// for a slot.
		/// </summary>
		public class view_data
		{
			Guardian guardian;
			// 등급순: 등급, 슬롯별 스킬
			List<KeyValuePair<int, int[]>> grades = new List<KeyValuePair<int, int[]>>();

			public void Init(Guardian g)
			{
				guardian = g;
				grades.Clear();
				for (int grade = g.GetRecordGrade() + 1; ; ++grade)
				{
					GuardianTableModel.GuardianRow evolved = GuardianTableModel.GetInstance().GetGuardianByEvolutionGroup(g.GetEvolutionGroupId(), grade);
					if (evolved == null)
					{
						break;
					}
					grades.Add(new KeyValuePair<int, int[]>(grade, new int[] { evolved.skill_ref_1, evolved.skill_ref_2, evolved.skill_ref_3 }));
				}
			}

			/// <summary>
			/// The first later grade whose skill in the slot (1 to 3) is other than current_id (0:
			/// none): that skill and the grade; false when no later grade changes the slot.
			/// </summary>
			public bool Get(int slot, int current_id, out Skill next_skill, out int next_open_grade)
			{
				foreach (KeyValuePair<int, int[]> g in grades)
				{
					if (g.Value[slot - 1] == current_id)
					{
						continue;
					}
					next_skill = new Skill(guardian);
					next_skill.SetRefIdAndLevel(g.Value[slot - 1], 1);
					next_open_grade = g.Key;
					return true;
				}
				next_skill = null;
				next_open_grade = 0;
				return false;
			}
		}
	}
}
