using TelteLor.UI;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// One skill of a character: its table record and the level learned (0: not learned yet).
	/// </summary>
	public sealed partial class skill_active_data : ModelData
	{
		public RefSkillActive.RefSkillActive_Record ref_data;
		public int skill_level;
		public bool read;

		public skill_active_data(RefSkillActive.RefSkillActive_Record ref_data, int skill_level)
		{
			this.ref_data = ref_data;
			this.skill_level = skill_level;
		}

		public string SkillIcon() { return this.Texture; }
		public string SkillName() { return this.Name; }

		public int ref_id
		{
			get { return this.ref_data.ref_id; }
		}

		/// <summary>
		/// A passive skill (skill_type1 2) works without being used in battle.
		/// </summary>
		public bool b_passive
		{
			get { return this.ref_data.skill_type1 == 2; }
		}

		// 본 적 있는 스킬
		public bool is_viewed
		{
			get { return this.read; }
			set { this.read = value; }
		}

		public int GetSkillId()
		{
			return this.ref_data.ref_id;
		}

		public int GetLevel()
		{
			return this.skill_level;
		}

		public bool IsMaxLevel()
		{
			return this.skill_level >= this.ref_data.max_level;
		}

		public string GetName()
		{
			return RefGameText.GetName(this.ref_data.ref_id);
		}

		public string GetLevelText()
		{
			return string.Format(MultiLangTable.GetString("SKILL_LEVEL_TEXT"), this.skill_level, this.ref_data.max_level);
		}

		public int GetCoolTurn()
		{
			return this.ref_data.cooltime_turn;
		}

		/// <summary>
		/// The skill's description; the colour marks are the ones the text uses.
		/// </summary>
		public TextLabel.TextBlock[] GetDescBlocks(string value_mark, string end_mark)
		{
			return TextLabel.MakeTextBlocks(RefGameText.GetDesc(this.ref_data.ref_id), false);
		}

		public string GetIconName()
		{
			return this.ref_data.icon;
		}

		// 스킬 슬롯과 툴팁의 이름 (UI_Select_Skill_Item, UI_Tooltip_Skill_Item)
		public string Name
		{
			get { return this.GetName(); }
		}

		public TextLabel.TextBlock[] Desc
		{
			get { return this.GetDescBlocks(null, null); }
		}

		/// <summary>
		/// The icon's path, as the field's skill select shows it.
		/// </summary>
		public string Texture
		{
			get { return "icon/skill/" + this.ref_data.icon; }
		}

		/// <summary>
		/// The turns the skill rests after use, the player's or anyone's: the battle rests every
		/// skill its table's cool time (Skill.ResetCoolTime).
		/// </summary>
		public int cool_turn
		{
			get { return this.GetCoolTurn(); }
		}

		public int player_cool_turn
		{
			get { return this.GetCoolTurn(); }
		}
	}
}
