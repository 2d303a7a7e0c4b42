using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A guardian, as a _guardians record of the server gives it.
	/// </summary>
	public sealed partial class Guardian : BattleObject
	{
		public long guardian_uid;
		public int ref_id;
		public int level;
		public int enchant;

		public long Uid
		{
			get
			{
				return this.guardian_uid;
			}
		}

		public void Parse(JsonDic guardian)
		{
			bool again = this.ref_id != 0;
			long total_before = again ? GetTotalExp() : 0;
			this.guardian_uid = guardian.GetLong("guardian_uid");
			this.ref_id = guardian.GetInt("ref_id");
			this.level = guardian.GetInt("level");
			this.enchant = guardian.GetInt("enchant");
			this.exp = guardian.GetLong("exp");
			ParseRunes(guardian.GetArray("runes"));
			this.exp_gain = again ? GetTotalExp() - total_before : 0;
			++this.revision;
		}

		/// <summary>
		/// The guardian's name: the game text of its ref id.
		/// </summary>
		public string GetName()
		{
			return GarriNex.SandBox.RefGameText.GetName(this.ref_id);
		}

		public string name
		{
			get { return GetName(); }
		}

		/// <summary>
		/// The frame of a guardian type (its type group).
		/// </summary>
		public static string GetTypeFramePath(int guardian_group)
		{
			return "ui/guardian/frame_type_" + guardian_group;
		}

		/// <summary>
		/// The frame of a guardian class.
		/// </summary>
		public static string GetClassFramePath(int guardian_class)
		{
			return "ui/guardian/frame_class_" + guardian_class;
		}
	}
}
