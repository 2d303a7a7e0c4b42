using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The equipment screen's panel for the tapped worn item: its name, kind, grade, enchant and
	/// the level to wear it.
	/// </summary>
	public class UI_Equip_ItemDesc : PopupPanel
	{
		public TextLabel item_name;
		public TextLabel item_type;
		public TextLabel item_grade;
		public TextLabel item_enchant;
		public TextLabel require_level;

		UI_ItemSlot _cur_item;
		public UI_ItemSlot cur_item { get { return _cur_item; } }

		public void Setup(UI_ItemSlot slot)
		{
			_cur_item = slot;
			A.GameItem item = slot.game_item;
			if (item == null)
				return;

			item_name.SetText(item.GetName());
			item_type.SetText(item.GetTypeName());
			item_grade.SetText(item.GetQualityName());
			item_enchant.SetText(item.GetEnhanceCount() + "/" + item.GetEnhanceMax());
			string level_text;
			item.GetItemUseableLevelRef(out level_text);
			require_level.SetText(level_text);
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
				gameObject.SetActive(false);
		}
	}
}
