using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The guardian as the deck screens name it: its level cap, guardian id, grade, deck cost,
	/// class type and the atlas keys of its board, icon, type, class, stars and lock mark; as the
	/// skill slot names it: its stars, cost, small icon, board and grade frame.
	/// </summary>
	public sealed partial class Guardian
	{
		public int max_lv
		{
			get { return GetMaxLevel(); }
		}

		public int Int32_5 { get { return this.max_lv; } }
		public int Int32_11 { get { return this.level; } }

		public int GetGuardianID()
		{
			return GetRefRecord().guardian_id;
		}

		public int GetGradeData()
		{
			return GetRefRecord().grade;
		}

		public int GetCost()
		{
			return GetRefRecord().cost;
		}

		public int GetGuardianClassType()
		{
			return GetRefRecord().class_type;
		}

		public string GetIconTextureKey()
		{
			return GetRefRecord().icon_asset;
		}

		public string GetGuardianTypeIconTextureKey()
		{
			return "guardian_type_" + GetRefRecord().guardian_type;
		}

		public static string GetBoardKey(int grade)
		{
			return "guardian_board_" + grade;
		}

		public static string GetStarKey(int grade)
		{
			return "guardian_star_" + grade;
		}

		public static string GetClassTypeTextureKey(int class_type)
		{
			return "guardian_class_type_" + class_type;
		}

		public static string GetLockIconTextureKey(int lock_type)
		{
			return "guardian_lock_" + lock_type;
		}

		// 스킬 슬롯의 이름 (UI_Select_Skill_Item): 별, 덱 코스트, 작은 아이콘
		public int star_level
		{
			get { return GetExpressionGrade(); }
		}

		public int cost
		{
			get { return GetCost(); }
		}

		public string icon_small_texture
		{
			get { return GetIconTextureKey(); }
		}

		/// <summary>
		/// The board under a guardian's icon in that form (a resource path).
		/// </summary>
		public static string GetBoardTexture(TelteLor.Scene.AssetBundleManager.GuardianIconForm form)
		{
			return "ui/guardian/board_" + form.ToString().ToLower();
		}

		/// <summary>
		/// The frame of the guardian's grade (a resource path).
		/// </summary>
		public static string GetTexture_TypeFrame(int grade)
		{
			return GetGradeFrameResourcePath(grade);
		}

		// 덱 보드의 이름 (UI_SelectDeck_Board): 가디언 uid, 용도, 등급/타입 조건, 종류 키, 덱 코스트
		public long guardian_nid
		{
			get { return this.guardian_uid; }
		}

		/// <summary>
		/// The guardian's use (the ref's pattern): 1 a fighter, which a deck takes.
		/// </summary>
		public int option_type
		{
			get { return GetRefRecord().pattern; }
		}

		/// <summary>
		/// What a stage's enter conditions 2 and 3 list: the guardian's grade and its type.
		/// </summary>
		public int open_level
		{
			get { return GetRefRecord().grade; }
		}

		public int blind_time
		{
			get { return GetRefRecord().guardian_type; }
		}

		/// <summary>
		/// The guardian's kind (common to its evolutions): a deck holds one of a kind.
		/// </summary>
		public int super_key
		{
			get { return GetRefRecord().guardian_id; }
		}

		/// <summary>
		/// The deck cost, which a stage's cost cap and cost budget count.
		/// </summary>
		public int lv
		{
			get { return GetCost(); }
		}

		/// <summary>
		/// The notice that a guardian locked for now stays out of the deck.
		/// </summary>
		public static string IpaLockDeckNoti(GarriNex.SandBox.GuardianRestriction.LockInfo lock_info)
		{
			return TelteLor.UI.MultiLangTable.GetString("GUARDIAN_LOCK_DECK_NOTI");
		}
	}
}
