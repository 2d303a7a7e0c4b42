using UnityEngine;
using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The items: kind (category 0 chest .. 8 guardian piece), type code, grade, the level and class
	/// that may use it, prices, enchant limit, stacking, effect text and the socket effects of a stone.
	/// </summary>
	public class RefItem : RefDataTable
	{
		public Dictionary<int, RefItem_Record> _table_data = new Dictionary<int, RefItem_Record>();

		public RefItem() : base()
		{
		}

		public static RefItem GetInstance()
		{
			return (RefItem)RefData.GetInstance().GetRefTableData("ref_item");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefItem_Record record = new RefItem_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public static RefItem_Record Find(int ref_id)
		{
			return GetItem(ref_id);
		}

		// the package set's rewards
		public static RefItem_Record Get(int ref_id)
		{
			return GetItem(ref_id);
		}

		// 2nd decompiler dialect (GClass192: the stage achievement's item reward)
		public static RefItem_Record smethod_0(int ref_id)
		{
			return GetItem(ref_id);
		}

		/// <summary>
		/// Logs an error and returns null for an unknown id.
		/// </summary>
		public static RefItem_Record GetItem(int ref_id)
		{
			RefItem_Record record = null;
			if(!GetInstance()._table_data.TryGetValue(ref_id, out record))
			{
				Debug.LogError("can't find item : " + ref_id);
			}
			return record;
		}

		// 가르넥스 보상 칸: 가디언의 별, 등급 바탕, 타입, 클래스 그림
		public static Texture GetStarGrade(int grade)
		{
			return Resources.Load<Texture>(A.Guardian.GetStarResourcePath(grade));
		}

		public static Texture GetItemGradeBase(int grade)
		{
			return Resources.Load<Texture>(A.Guardian.GetGradeFrameResourcePath(grade));
		}

		public static Texture GetSeriesType(int guardian_group)
		{
			return Resources.Load<Texture>(A.Guardian.GetGuardianTypeFrameResourcePath(guardian_group));
		}

		public static Texture GetGuardianClass(int class_type)
		{
			return Resources.Load<Texture>(A.Guardian.GetGuardianClassFrameResourcePath(class_type));
		}

		public class RefItem_Record : RefDataRecord
		{
			public int ref_id;
			public string name;
			public string type_name;
			public int category;		// 0 상자 1 장비 2 물약 3 기타 4 소환석 5 룬 6 소켓석 7 조각 8 정령 조각
			public int item_type;
			public int grade;
			public int tier;
			public int class_type;		// 0: 모든 직업
			public int use_level;
			public int sell_price;
			public int buy_price;
			public int max_enchant;
			public int skill;
			public int stackable;
			public string param;
			public int effect_value;
			public int season;
			public int socket_effect_1;
			public int socket_effect_2;
			public int socket_effect_3;
			public int enchant_money;	// 강화 재료로 쓸 때의 요금
			public int socket_option;	// 소켓석이 맞는 장비의 item_type
			public int guardian_group;	// the guardian type a guardian stone or piece belongs to
			public int side;			// the element a guardian enchant stone (item_type 41) suits, 4: all

			public int ItemClass { get { return class_type; } }
			public int part { get { return guardian_group; } }	// the guardian type a rune suits, as the guardian tutorial names it
			public int ItemPart { get { return item_type; } }
			public int ria { get { return item_type; } }
			public int rhw { get { return ref_id; } }
			public int rig { get { return use_level; } }
			public int rib { get { return tier; } }
			// 보상 목록의 이름 (ItemTable): 이름의 게임 텍스트, 아이콘
			public int name_id { get { return ref_id; } }
			public string icon { get { return "ui/icon/icon_item_" + ref_id; } }
			// 우편의 보상 아이콘
			public int guardian_ref_id;
			public int enchant_type;
			public int star_step { get { return grade; } }
			public string icon_asset { get { return A.GameItem.GetIconResourcePath(this); } }
			// 출석 보상 칸 (RefGameitem): 종류, 아이콘, 별 범위 ("최소:최대"), 타입과 별, 가디언
			public string packet_info;
			public int packet_type { get { return item_type; } }
			public string image_path { get { return icon_asset; } }
			public int option_1 { get { return enchant_type; } }
			public int option_2 { get { return star_step; } }
			public int packet_value { get { return guardian_ref_id; } }
		}
	}
}
