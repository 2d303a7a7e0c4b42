namespace A
{
	/// <summary>
	/// A skill: its ref id and the guardian it belongs to, null for a character's skill.
	/// </summary>
	public sealed partial class Skill
	{
		public Guardian owner;
		public int ref_id;

		public Skill(Guardian owner)
		{
			this.owner = owner;
		}

		public void SetRefId(int ref_id)
		{
			this.ref_id = ref_id;
		}

		/// <summary>
		/// The skill's description from the game texts with its figures, as text blocks for a label.
		/// </summary>
		public TelteLor.UI.TextLabel.TextBlock[] GetDescriptionBlocks()
		{
			return new TelteLor.UI.TextLabel.TextBlock[] { new TelteLor.UI.TextLabel.TextBlock(UnityEngine.Color.white, GarriNex.SandBox.RefGameText.GetDesc(ref_id, tib())) };
		}

		// 덱 보드의 이름: 스킬의 단계(ref id)와 빈 슬롯
		public int step
		{
			get { return this.ref_id; }
		}

		public bool is_empty
		{
			get { return this.ref_id == 0; }
		}

		// 스킬 아이콘의 이름 (UI_Challenge_Skill_Icon)
		/// <summary>
		/// What gives the skill its element: the guardian whose skill it is (a character's skill
		/// has none).
		/// </summary>
		public object GetSkill()
		{
			return this.owner;
		}

		public string GetIconName()
		{
			return GetRef().icon;
		}

		/// <summary>
		/// The description as the evolution result shows it (the value and icon tags are the
		/// text's own).
		/// </summary>
		public TelteLor.UI.TextLabel.TextBlock[] GetDescription(string value_tag, string icon_tag)
		{
			return GetDescriptionBlocks();
		}

		/// <summary>
		/// The skill's icon texture and its cool turns, from its row of the skill table.
		/// </summary>
		public string GetIcon()
		{
			return "icon/skill/" + GetRef().icon;
		}

		public int GetCoolTurn()
		{
			return GetRef().cooltime_turn;
		}
	}
}
