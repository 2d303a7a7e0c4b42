using System.Collections.Generic;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The guardian as the guardian screens name it (Guardian): its table record's grade, group and
	/// class, its level cap, the frames and marks of its slot, whether the user has seen it and the
	/// revision that tells a slot to redraw.
	/// </summary>
	public sealed partial class Guardian
	{
		public int revision;
		public bool IsChecked;
		int expression_grade;
		long exp_gain;

		public RefGuardian.RefGuardian_Record GetRefRecord()
		{
			return RefGuardian.GetGuardian(this.ref_id);
		}

		/// <summary>
		/// Where the guardian stands in the user's team slots (the tutorial's old names).
		/// </summary>
		public enum GuardianSlotType
		{
			kNormal,	// in no slot
			kLeader,	// the first slot
			kSlot,		// another slot
		}

		public int refID
		{
			get { return this.ref_id; }
		}

		public static bool IsGuardian(Guardian g)
		{
			return g != null && g.GetRefRecord() != null;
		}

		public GuardianSlotType GetSlotType()
		{
			List<object> records = GameServerClient.GetInstance().GetSession().guardian_slots;
			if (records != null)
			{
				foreach (TelteLor.MiniJSON.JsonDic r in records)
				{
					if (r.GetLong("guardian_uid") == this.uid)
						return r.GetInt("slot") == 1 ? GuardianSlotType.kLeader : GuardianSlotType.kSlot;
				}
			}
			return GuardianSlotType.kNormal;
		}

		public int GetRefId()
		{
			return this.ref_id;
		}

		public int GetLevel()
		{
			return this.level;
		}

		public int GetEnhanceLevel()
		{
			return this.enchant;
		}

		/// <summary>
		/// The guardian id shared before and after evolution.
		/// </summary>
		public int GetGuardianBaseId()
		{
			return GetRefRecord().guardian_id;
		}

		public int GetGuardianGroup()
		{
			return GetRefRecord().guardian_group;
		}

		public int Class
		{
			get { return GetRefRecord().Class; }
		}

		public int GetClassEValue()
		{
			return GetRefRecord().Class;
		}

		/// <summary>
		/// The stars shown: the grade given by SetGuardian, else the record's grade.
		/// </summary>
		public int GetExpressionGrade()
		{
			if (this.expression_grade > 0)
				return this.expression_grade;
			return GetRefRecord().grade;
		}

		/// <summary>
		/// The grade's level cap.
		/// </summary>
		public int GetMaxLevel()
		{
			return RefGuardianGradeInfo.GetInstance().Get((byte)GetRefRecord().grade).max_level;
		}

		/// <summary>
		/// A guardian that is not the user's (a recipe's target, a shop's goods).
		/// </summary>
		public void SetGuardian(int ref_id, int level, int grade)
		{
			this.ref_id = ref_id;
			this.level = level;
			this.expression_grade = grade;
			++this.revision;
		}

		public static string GetGradeFrameResourcePath(int grade)
		{
			return "ui/guardian/frame_grade_" + grade;
		}

		public static string GetStarResourcePath(int grade)
		{
			return "ui/guardian/star_" + grade;
		}

		public static string GetGuardianTypeFrameResourcePath(int guardian_group)
		{
			return GetTypeFramePath(guardian_group);
		}

		public static string GetGuardianClassFrameResourcePath(int guardian_class)
		{
			return GetClassFramePath(guardian_class);
		}

		public static string GetLockReasonIconPath(int reason)
		{
			return "ui/guardian/lock_reason_" + reason;
		}

		/// <summary>
		/// The class, grade, table id and level as the expedition's sorts read them.
		/// </summary>
		public int GetClass()
		{
			return GetRefRecord().Class;
		}

		public int GetRecordGrade()
		{
			return GetRefRecord().grade;
		}

		public int GetTableId()
		{
			return this.ref_id;
		}

		public int GetCurrentLevel()
		{
			return this.level;
		}

		/// <summary>
		/// The evolution result's names: type, class and grade of the record, the exp rate within
		/// the level, the exp the last record of this guardian brought.
		/// </summary>
		public int GetGuardianType()
		{
			return GetRefRecord().guardian_type;
		}

		public int GetGuardianClass()
		{
			return GetRefRecord().Class;
		}

		public int GetGrade()
		{
			return GetRefRecord().grade;
		}

		public float GetExpRate()
		{
			return GetExpRatio();
		}

		public long GetExpGain()
		{
			return this.exp_gain;
		}

		public static string GetTypeIcon(int guardian_type)
		{
			return "ui/guardian/icon_type_" + guardian_type;
		}

		public static string GetClassIcon(int guardian_class)
		{
			return "ui/guardian/icon_class_" + guardian_class;
		}
	}
}
