using UnityEngine;
using System.Collections.Generic;
using TelteLor.UI;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The effects a socket stone gives: the stat's text (a MultiLangTable key with {0} for the
	/// value) and the value at enchant 0 plus a step per enchant level.
	/// </summary>
	public class RefSocketEffect : RefDataTable
	{
		public Dictionary<int, RefSocketEffect_Record> _table_data = new Dictionary<int, RefSocketEffect_Record>();

		public RefSocketEffect() : base()
		{
		}

		public static RefSocketEffect GetInstance()
		{
			return (RefSocketEffect)RefData.GetInstance().GetRefTableData("ref_socket_effect");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefSocketEffect_Record record = new RefSocketEffect_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public class RefSocketEffect_Record : RefDataRecord
		{
			public int ref_id;
			public string text_key;
			public int value;
			public int value_per_enchant;

			/// <summary>
			/// The effect's line at the stone's enchant level, e.g. "공격력 +12"; a tooltip line is
			/// dark, an item panel's light.
			/// </summary>
			public TextLabel.TextBlock[] MakeTextBlocksEquipSocketed(short enchant, bool tooltip)
			{
				string text = MultiLangTable.GetString(text_key, value + value_per_enchant * enchant);
				Color color = tooltip ? new Color(0.3372549f, 0.24705882f, 0.23137255f) : Color.white;
				return new TextLabel.TextBlock[] { new TextLabel.TextBlock(color, text) };
			}

			public TextLabel.TextBlock[] GetOptionString(short enchant, bool tooltip)
			{
				return this.MakeTextBlocksEquipSocketed(enchant, tooltip);
			}
		}
	}
}
