/*
 * Sizes a scroll board item for a message by its wrapped line count and shows the text in a fixed
 * color.
 */
using UnityEngine;
using A;
using TelteLor;
using GarriNex.SandBox;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	public class UI_ScrollMessage_Desc : TelteLor.UI.ScrollBoardItem {
		public TelteLor.UI.TextLabel	desc;
		public float	base_height;
		public float	line_height;
		public TelteLor.UI.Clipper	parent_clipper;
		public Transform	scroll_root;

		public void Setup(string msg) {
			desc.SetTextBlocks (TelteLor.UI.TextLabel.MakeTextBlocks (msg));
			desc.MakeLetters ();
			
			int line_count = desc.GetTextBlockLineCounts();
			// Up to 3 lines use base_height; 5 lines give base_height + 2 * line_height.
			if( line_count <= 3 )
				this.target_height = base_height;
			else
				this.target_height = base_height + line_height * (line_count - 3);

			desc.SetText( msg );
			desc.SetColor( new Color(0x5C/255.0f, 0x4d/255.0f, 0x3b/255.0f) );
		}
	}
}
