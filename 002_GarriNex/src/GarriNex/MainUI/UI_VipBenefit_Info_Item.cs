/*
 * Fills one row of the VIP benefit list. A numeric benefit type picks a localized description,
 * which most types fill in with the benefit value. An optional count label reads "user/value". The
 * record overload passes 0 as the user value, so the rank preview reads "0/value". A description
 * that wraps to several lines makes the row taller so the scroll board spaces it correctly.
 */
namespace GarriNex.MainUI
{
	using TelteLor;
	using TelteLor.MiniJSON;
	using TelteLor.UI;
	using GarriNex.Popup;
	using GarriNex.SandBox;
	using UnityEngine;
	public class UI_VipBenefit_Info_Item : ScrollBoardItem
	{
		public TextLabel txt_desc;
		public TextLabel txt_count;
		public void SetDesc(int benefit_type)
		{
		}
		public void Setup(RefVipBenefit.RefVipBenefit_Record rvb)
		{
			// Board rows for a rank preview come through here with no user progress, hence the
			// fixed 0.
			this.Setup(rvb.benefit_type, rvb.benefit_value, 0);
		}
		public void Setup(int benefit_type, int b_value, int user_value)
		{
			// Case numbers and string-key suffixes follow no single rule, for example 11 uses
			// TYPE_3 and 12 uses TYPE_26, so read the key from its case. A type with no case
			// leaves the description text as it was.
			switch (benefit_type)
			{
			case 1:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_1", new object[]
				{
					b_value.ToString()
				}), false));
				break;
			case 2:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_2", new object[]
				{
					b_value.ToString()
				}), false));
				break;
			case 11:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_3", new object[]
				{
					b_value.ToString()
				}), false));
				// For this and the later cases the count label is hidden. Types 1, 2, 12, 21, 22,
				// 31 and 32 keep it visible.
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 12:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_26", new object[]
				{
					b_value.ToString()
				}), false));
				break;
			case 21:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_4", new object[]
				{
					b_value.ToString()
				}), false));
				break;
			case 22:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_5", new object[]
				{
					b_value.ToString()
				}), false));
				break;
			case 31:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_8", new object[]
				{
					b_value.ToString()
				}), false));
				break;
			case 32:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_9", new object[]
				{
					b_value.ToString()
				}), false));
				break;
			case 41:
				// Types 41, 42 and 71 use their text with no value filled in.
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_12"), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 42:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_13"), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 51:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_16", new object[]
				{
					b_value.ToString()
				}), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 61:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_17", new object[]
				{
					b_value.ToString()
				}), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 71:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_18"), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 81:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_19", new object[]
				{
					b_value.ToString()
				}), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 91:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_21", new object[]
				{
					b_value.ToString()
				}), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 92:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_22", new object[]
				{
					b_value.ToString()
				}), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 93:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_23", new object[]
				{
					b_value.ToString()
				}), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 101:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_24", new object[]
				{
					b_value.ToString()
				}), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			case 102:
				this.txt_desc.SetTextBlocks(TextLabel.MakeTextBlocks(MultiLangTable.GetString("VIP_BENEFIT_DESC_TYPE_25", new object[]
				{
					b_value.ToString()
				}), false));
				if (this.txt_count != null)
				{
					this.txt_count.gameObject.SetActive(false);
				}
				break;
			}
			// The letters are built before the lines are counted, so the count reflects the new
			// text.
			this.txt_desc.MakeLetters();
			if (this.txt_desc.GetTextBlockLineCounts() > 1)
			{
				// The height is multiplied by 0.55 per line: a height of 100 with 3 lines becomes
				// 165. target_height is set to match, and a single line keeps the height as it
				// was.
				this.height *= 0.55f * (float)this.txt_desc.GetTextBlockLineCounts();
				this.target_height = this.height;
			}
			if (this.txt_count != null)
			{
				// The label is written even when an earlier case hid it; user 2 and value 5 give
				// "2/5".
				this.txt_count.SetText(string.Format("{0}/{1}", user_value, b_value.ToString()));
			}
		}
	}
}
