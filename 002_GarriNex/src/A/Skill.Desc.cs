using System.Collections.Generic;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The skill as a guardian's description reads it: name, level, a skill of a later grade made
	/// from its ref id (Init), and its description with the values of its attributes at its level.
	/// </summary>
	public sealed partial class Skill
	{
		public string GetName()
		{
			return GetSkillName();
		}

		public int GetLevel()
		{
			return GetSkillLevel();
		}

		public void Init(int ref_id, int level)
		{
			SetRefIdAndLevel(ref_id, level);
		}

		/// <summary>
		/// The description's parameters: each attribute's value at the skill's level (its base
		/// value, more by level), in the attributes' order.
		/// </summary>
		public object[] GetDescParams()
		{
			List<object> values = new List<object>();
			foreach (RefSkillActiveSub.RefSkillActiveSub_Record r in GetActiveSubRecords())
			{
				values.Add(r.attr_param1 + r.attr_param2 * (level - 1));
			}
			return values.ToArray();
		}

		public object[] tib()
		{
			return GetDescParams();
		}

		/// <summary>
		/// The description with its values marked, as the description's tooltip shows it.
		/// </summary>
		public TelteLor.UI.TextLabel.TextBlock[] GetDescTextBlocks()
		{
			return RefGameText.GetDesc_TextBlock(ref_id, level, "^E", "^F", GetDescParams());
		}
	}
}
