using System.Collections.Generic;
using TelteLor.MiniJSON;
using TelteLor.UI;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// A main quest of the user: its table record, whether it is accepted and cleared, and the
	/// count of each of its goals.
	/// </summary>
	public sealed class atk : adq
	{
		public RefQuestMain.RefQuestMain_Record ram;
		public bool accepted;
		public bool cleared;
		public int[] sub_counts = new int[0];

		public atk(RefQuestMain.RefQuestMain_Record record)
		{
			this.ram = record;
		}

		/// <summary>
		/// A _user_quest_main record: accepted, cleared and the goal counts in the table's order.
		/// </summary>
		public void Parse(JsonDic data)
		{
			this.accepted = data.GetInt("accepted") == 1;
			this.cleared = data.GetInt("cleared") == 1;
			List<object> counts = data.GetArray("sub_counts");
			this.sub_counts = new int[counts.Count];
			for (int i = 0; i < counts.Count; ++i)
			{
				this.sub_counts[i] = System.Convert.ToInt32(counts[i]);
			}
			this.revision += 1;
		}

		// 수락했나
		public bool rao()
		{
			return this.accepted;
		}

		// 목표 (없으면 null)
		public ato rao(int index)
		{
			if (index < 0 || index >= this.ram._sub_list.Length)
			{
				return null;
			}
			return new ato(this.ram._sub_list[index], index < this.sub_counts.Length ? this.sub_counts[index] : 0);
		}

		// 모든 목표 달성 (보상 받을 수 있음)
		public bool rap()
		{
			if (!this.accepted)
			{
				return false;
			}
			for (int i = 0; i < this.ram._sub_list.Length; ++i)
			{
				if (i >= this.sub_counts.Length || this.sub_counts[i] < this.ram._sub_list[i].goal_count)
				{
					return false;
				}
			}
			return true;
		}

		// 설명
		public TextLabel.TextBlock[] the()
		{
			return TextLabel.MakeTextBlocks(RefGameText.GetDesc(this.ram.desc_text_id), false);
		}

		// 이름
		public string thh()
		{
			return RefGameText.GetName(this.ram.name_text_id);
		}

		public string thi()
		{
			return this.ram.quest_ref_id.ToString();
		}
	}
}
