using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The guardian as the deck screens name it: its level cap, guardian id, grade, deck cost,
	/// class type and the atlas keys of its board, icon, type, class, stars and lock mark; as the
	/// skill slot names it: its stars, cost, small icon, board and grade frame.
	/// </summary>
	public sealed partial class agw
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
	}
}
