using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The guardians: grade, type group, class, icon and evolution group of each guardian, keyed
	/// by its ref id.
	/// </summary>
	public class RefGuardian : RefDataTable
	{
		public Dictionary<int, RefGuardian_Record> _table_data = new Dictionary<int, RefGuardian_Record>();

		public static RefGuardian GetInstance()
		{
			return (RefGuardian)RefData.GetInstance().GetRefTableData("ref_guardian");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardian_Record record = new RefGuardian_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Null, with an error, for an unknown id.
		/// </summary>
		public static RefGuardian_Record GetGuardian(int ref_id)
		{
			RefGuardian_Record record = null;
			if(!GetInstance()._table_data.TryGetValue(ref_id, out record))
			{
				Debug.LogError("can't find guardian : " + ref_id);
			}
			return record;
		}

		/// <summary>
		/// The guardian of the evolution group at that grade; null when the group has none.
		/// </summary>
		public RefGuardian_Record GetGuardianByEvolutionGroup(int evolution_group, int grade)
		{
			foreach(RefGuardian_Record record in _table_data.Values)
			{
				if(record.evolution_group == evolution_group && record.grade == grade)
				{
					return record;
				}
			}
			return null;
		}

		public class RefGuardian_Record : RefDataRecord
		{
			public int ref_id;
			public int guardian_id;			// 가디언 (진화 전후 공통)
			public int grade;				// 등급 (별)
			public int star_step;
			public int pattern;				// 용도
			public int guardian_type;
			public int guardian_group;		// 타입
			public int Class;				// 클래스
			public int class_type;
			public int element_type;
			public int evolution_group;		// 진화 그룹
			public int enchant_capacity;	// 강화 한계
			public int cost;				// 덱 코스트
			public int apply_skill_type;
			public int skill_count;			// 열린 스킬 수
			public int skill_ref_1;
			public int skill_ref_2;
			public int skill_ref_3;
			public string icon_asset;
			// 출석 보상 칸 (RefGuardianCharacter): 얼굴, 타입, 별
			public string face_tex_path { get { return icon_asset; } }
			public int packet_type { get { return element_type; } }
			public int packet_star { get { return star_step; } }
			public string hero_icon_path;

			// the guardian's kind, as the comment board finds the user's guardians of it
			public int java_id { get { return guardian_id; } }
			// 가르넥스 보상 칸 (GuardianRecord): 이름, 별, 아이콘, 타입
			public int name { get { return ref_id; } }
			public int star { get { return grade; } }
			public Texture icon_tex { get { return Resources.Load<Texture>(hero_icon_path); } }
			public int series { get { return guardian_group; } }
		}
	}
}
