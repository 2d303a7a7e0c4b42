using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A button of an item description panel; its type says what it does to the selected item.
	/// </summary>
	public class UI_ItemGrid_Desc_Button : MonoBehaviour
	{
		public enum ButtonType
		{
			Open, Sell, Enchant, Equip, Storage, Reforge, Decompose, Use, Summon, SocketStone,
			CombinePiece, FromPiece, Break, Select, Buy, ChangeOption, EnchantStone,
		}

		public ButtonType btn_type;
		public ButtonControl btn;
		// 추천 표시 (더 좋은 장비 등)
		public MeshSprite trigger_mark;
		public FrameBoard button_image;
		public TextLabel button_text;

		public Collider col
		{
			get { return btn.col; }
		}

		public bool btn_enable
		{
			get { return btn.btn_enable; }
			set { btn.btn_enable = value; }
		}

		public void SetTrigger(bool b)
		{
			trigger_mark.gameObject.SetActive(b);
		}

		public void Setup(ButtonType type)
		{
			btn_type = type;
			button_text.SetText(MultiLangTable.GetString("ITEM_BUTTON_" + type.ToString().ToUpper()));
		}
	}
}
