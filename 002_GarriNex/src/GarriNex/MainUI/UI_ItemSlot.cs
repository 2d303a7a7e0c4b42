using UnityEngine;
using A;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One cell of an item grid row: the item's icon on its grade board, its stack count and marks
	/// (new, not for this character, equipped, reserved). owner is the row that holds it.
	/// </summary>
	public class UI_ItemSlot : MonoBehaviour
	{
		public enum SlotType
		{
			Empty = 0,
			Normal = 1,
			Locked = 2,
		}

		public enum NotMyItemType
		{
			NOT_FOR_CLASS = 0,
			LOW_GRADE = 1,
		}

		public UI_ItemGrid_Row owner;
		public Collider col;
		public FrameBoard board;
		public MeshSprite icon;
		public TextLabel stock_count;
		public TextLabel item_name;
		public MeshSprite new_item;
		public MeshSprite check_icon;
		public MeshSprite not_my_item;
		public MeshSprite equip_mark;
		public MeshSprite selected;
		public MeshSprite reserve_mark;
		public MeshSprite glass;
		public MeshSprite sold_out;
		public MeshSprite open_vip;
		public TextLabel op_value;

		public SlotType slot_type = SlotType.Empty;

		GameItem _game_item;
		public GameItem game_item { get { return _game_item; } }

		public virtual void Start()
		{
		}

		/// <summary>
		/// Only the item, without drawing it (a tooltip's source).
		/// </summary>
		public void SetupOnlyGameData(GameItem gi)
		{
			_game_item = gi;
		}

		/// <summary>
		/// Shows the item: its name, a count only for a stack of more than one, the new mark until
		/// the user has seen it.
		/// </summary>
		public virtual void Setup(GameItem gi)
		{
			_game_item = gi;
			slot_type = SlotType.Normal;

			icon.gameObject.SetActive(true);
			item_name.gameObject.SetActive(true);
			item_name.SetText(gi.GetName());

			if (gi.GetCount() > 1)
			{
				stock_count.gameObject.SetActive(true);
				stock_count.SetText(gi.GetCount().ToString());
			}
			else
			{
				stock_count.gameObject.SetActive(false);
			}

			SetNewItem(!gi.confirmed);
			SetNotMyItem(false);
			SetEquipMark(false);
			SetSlotReserve(false);
			check_icon.gameObject.SetActive(false);
			selected.gameObject.SetActive(false);
		}

		public virtual void MakeEmpty()
		{
			_game_item = null;
			slot_type = SlotType.Empty;

			icon.gameObject.SetActive(false);
			item_name.gameObject.SetActive(false);
			stock_count.gameObject.SetActive(false);
			new_item.gameObject.SetActive(false);
			check_icon.gameObject.SetActive(false);
			not_my_item.gameObject.SetActive(false);
			equip_mark.gameObject.SetActive(false);
			reserve_mark.gameObject.SetActive(false);
			selected.gameObject.SetActive(false);
		}

		public void SetNewItem(bool b)
		{
			new_item.gameObject.SetActive(b);
		}

		public void SetNotMyItem(bool b)
		{
			not_my_item.gameObject.SetActive(b);
		}

		// 직업이 다르거나(NOT_FOR_CLASS) 레벨이 모자라는(LOW_GRADE) 아이템
		public void SetNotMyItem(bool b, int not_my_item_type)
		{
			SetNotMyItem(b);
		}

		public void SetEquipMark(bool b)
		{
			equip_mark.gameObject.SetActive(b);
		}

		/// <summary>
		/// A disabled slot is grey and takes no tap.
		/// </summary>
		public void SetSlotEnable(bool b)
		{
			col.enabled = b;
			board.SetShader(Shader.Find(b ? "DSCommon/UI/Basic" : "DSCommon/UI/Grayscale"));
		}

		// 재료 등으로 이미 골라 둔 슬롯
		public void SetSlotReserve(bool b)
		{
			reserve_mark.gameObject.SetActive(b);
		}

		// 잠긴 슬롯 (상점: 조건이 모자람)
		public void SetLockType()
		{
			slot_type = SlotType.Locked;
		}

		public bool IsLocked()
		{
			return slot_type == SlotType.Locked;
		}

		public void SetSelected(bool b)
		{
			selected.gameObject.SetActive(b);
		}
	}
}
