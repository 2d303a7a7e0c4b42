using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The description panel a grid shows under the selected slot, with the buttons the grid
	/// gives it for that item.
	/// </summary>
	public partial class UI_ItemGrid_Desc_Base : MonoBehaviour
	{
		public FrameBoard board;
		public Transform root_op_btns;
		public UI_ItemGrid_Desc_Button[] op_btns;
		// 팝업 툴팁으로 쓰일 때
		public bool popup_tooltip;

		protected UI_ItemSlot _cur_item;
		public UI_ItemSlot cur_item { get { return _cur_item; } }

		public virtual void Setup(UI_ItemSlot item)
		{
			_cur_item = item;
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// One button per name, in order ("Sell", "Use", ...); the others are hidden, and null
		/// hides them all.
		/// </summary>
		public void SetButtons(string[] names, bool popup)
		{
			for (int i = 0; i < op_btns.Length; ++i)
			{
				if (names != null && i < names.Length)
				{
					op_btns[i].gameObject.SetActive(true);
					op_btns[i].Setup((UI_ItemGrid_Desc_Button.ButtonType)System.Enum.Parse(typeof(UI_ItemGrid_Desc_Button.ButtonType), names[i]));
				}
				else
				{
					op_btns[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
