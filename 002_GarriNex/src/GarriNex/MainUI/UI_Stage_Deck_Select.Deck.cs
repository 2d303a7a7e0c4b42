using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;
using GarriNex.Popup;
using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The deck of the team pick: its slots and the board of the user's guardians. A tap on a slot
	/// picks it; a tap on a guardian of the board puts it in the picked slot, or takes it out when
	/// it is the slot's own. The board marks what the slot can't take (a guardian of a kind the
	/// deck holds, one over the map's cost cap or over what its cost budget leaves), and the pick
	/// refuses those with a notice.
	/// </summary>
	public partial class UI_Stage_Deck_Select
	{
		public enum DeckSelectState
		{
			None,
			Select_Guardian,
			Select_Skill,
		}

		/// <summary>
		/// A battle group of a map with the level of its monsters.
		/// </summary>
		public class DeckGroupInfo
		{
			public int group_id;
			public int level;

			public DeckGroupInfo(int group_id, int level)
			{
				this.group_id = group_id;
				this.level = level;
			}
		}

		public UI_SelectDeck_Board guardian_board;
		public UI_SelectDeck_Item[] deck_slots;

		protected UI_SelectDeck_Item selected_slot;

		public UI_SelectDeck_Item GetSelectedSlot()
		{
			return selected_slot;
		}

		/// <summary>
		/// The deck in its slots, the user's guardians on the board, the first slot picked.
		/// </summary>
		void SetupDeckBoard()
		{
			for (int i = 0; i < deck_slots.Length; ++i)
			{
				deck_slots[i].Init(null);
				if (i < deck.Count)
				{
					deck_slots[i].Setup(deck[i]);
				}
			}
			guardian_board.owner = gameObject;
			guardian_board.Refrsh(DeckSelectState.None, deck_slots);
			guardian_board.Refrsh(DeckSelectState.Select_Guardian, deck_slots);
			SelectSlot(deck_slots[0]);
		}

		public void SelectSlot(UI_SelectDeck_Item slot)
		{
			selected_slot = slot;
			guardian_board.RefreshDeckRegisterState(selected_slot, deck_slots);
			friend_board.RefreshDeckRegisterState(selected_slot);
		}

		/// <summary>
		/// The board's pick (UI_SelectDeck_Board sends it).
		/// </summary>
		public void SelectDeckItem(UI_SelectDeck_Item item)
		{
			switch (item.reg_state)
			{
			case UI_SelectDeck_Item.RegState.non:
				selected_slot.Setup(item.GetGuardian());
				break;
			case UI_SelectDeck_Item.RegState.reselect:
				selected_slot.Init(null);
				break;
			case UI_SelectDeck_Item.RegState.overlapped:
				UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("DECK_GUARDIAN_NOT_REGISTRABLE"));
				return;
			default:
				return;
			}
			deck.Clear();
			foreach (UI_SelectDeck_Item slot in deck_slots)
			{
				if (slot.GetGuardian() != null)
				{
					deck.Add(slot.GetGuardian());
				}
			}
			SetupUIState();
			guardian_board.RefreshDeckRegisterState(selected_slot, deck_slots);
			friend_board.RefreshDeckRegisterState(selected_slot);
		}

		/// <summary>
		/// A tap on a deck slot picks it.
		/// </summary>
		void Update()
		{
			if (InputModule.layer != guardian_board.input_layer)
			{
				return;
			}
			TouchData touch = InputModule.SingleTouchUp();
			if (touch == null)
			{
				return;
			}
			guardian_help.Hide();
			Collider hit = InputModule.HitCollider(touch.pos);
			foreach (UI_SelectDeck_Item slot in deck_slots)
			{
				if (hit != null && slot.col == hit)
				{
					SelectSlot(slot);
				}
			}
		}
	}
}
