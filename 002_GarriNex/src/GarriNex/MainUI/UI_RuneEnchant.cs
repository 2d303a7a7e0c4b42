using UnityEngine;

using TelteLor;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The rune enchant's material slots: a material taken out of its slot (its cancel button)
	/// leaves no gap, the materials after it move up one slot.
	/// </summary>
	public class UI_RuneEnchant : PopupPanel
	{
		private static UI_RuneEnchant _instance = null;

		public static UI_RuneEnchant instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject lo = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_RuneEnchant", typeof(GameObject)));

					_instance = lo.GetComponent<UI_RuneEnchant>();
					if (_instance != null)
					{
						MainUI_AttachData.AttachToCamera(_instance);
						lo.SetActive(true);
						_instance.SendMessage("InitSingleton");
					}
				}

				return _instance;
			}
		}

		public UI_Enchant_MatSlot[] mat_slots;

		void InitSingleton()
		{
			gameObject.SetActive(false);

			for (int i = 0; i < mat_slots.Length; ++i)
			{
				mat_slots[i].MakeEmpty();
				mat_slots[i].SetSlotInfo(i, UI_Enchant_MatSlot.Parent_Type.RuneEnchant);
			}
		}

		public void PullOutMatslot(UI_Enchant_MatSlot slot)
		{
			int index = System.Array.IndexOf(mat_slots, slot);
			for (int i = index; i < mat_slots.Length - 1; ++i)
			{
				if (mat_slots[i + 1].game_item != null)
					mat_slots[i].Setup(mat_slots[i + 1].game_item);
				else
					mat_slots[i].MakeEmpty();
			}
			mat_slots[mat_slots.Length - 1].MakeEmpty();
		}
	}
}
