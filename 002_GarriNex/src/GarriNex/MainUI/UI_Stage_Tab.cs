using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A tab of a screen's tab row; its callback gets the tab itself, whose tab_index tells which.
	/// </summary>
	public class UI_Stage_Tab : ButtonControl
	{
		public MeshSprite		frame_board;
		public TextLabel		txt_title;

		public int tab_index;

		public Texture tex_select;
		public Texture tex_normal;

		/// <summary>
		/// The selected tab shows the select texture; the caller sets the draw order.
		/// </summary>
		public void SetSelect(bool b)
		{
			if( b == true )
				frame_board.SetTexture( tex_select );
			else
				frame_board.SetTexture( tex_normal );
		}
	}
}
