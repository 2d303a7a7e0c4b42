using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A slot of the equipment screen: a worn item's slot (its equip slot number), or the
	/// character's stats slot, which opens and closes the stat panel.
	/// </summary>
	public class UI_Equip_ItemSlot : UI_ItemSlot
	{
		public int slot_index;
		// 능력치 슬롯
		public bool is_stat_slot;

		bool stat_open = true;
		Vector3 up_scale = Vector3.one;

		public bool IsNormal()
		{
			return !is_stat_slot && game_item != null;
		}

		public bool IsStatOpen()
		{
			return is_stat_slot && stat_open;
		}

		public bool IsStatClose()
		{
			return is_stat_slot && !stat_open;
		}

		// 능력치 창이 닫힌(대기) 상태로
		public void MakeStatOpen()
		{
			stat_open = true;
			SetSelected(false);
		}

		// 능력치 창이 열린 상태로
		public void MakeStatClose()
		{
			stat_open = false;
			SetSelected(true);
		}

		// 눌린 동안 조금 작게
		public void OnDown()
		{
			up_scale = transform.localScale;
			transform.localScale = up_scale * 0.95f;
		}

		public void OnUp()
		{
			transform.localScale = up_scale;
		}

		public void OnSelected()
		{
			SetSelected(true);
		}

		public void OnDeselected()
		{
			SetSelected(false);
		}
	}
}
