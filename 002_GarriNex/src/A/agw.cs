using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A guardian, as a _guardians record of the server gives it.
	/// </summary>
	public sealed partial class agw : acm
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
			this.guardian_uid = guardian.GetLong("guardian_uid");
			this.ref_id = guardian.GetInt("ref_id");
			this.level = guardian.GetInt("level");
			this.enchant = guardian.GetInt("enchant");
		}

		/// <summary>
		/// The guardian's name: the game text of its ref id.
		/// </summary>
		public string GetName()
		{
			return GarriNex.SandBox.RefGameText.GetName(this.ref_id);
		}
	}
}
