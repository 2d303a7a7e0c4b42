/*
 * Swaps a tab's board texture between its selected and normal versions, and sets the render queue
 * offset to 2 when checked and 0 otherwise.
 */
using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
	public class UI_TabButton : ButtonControl
	{
		public MeshSprite		board;
		
		public int index;
		
		public Texture tap02_select;
		public Texture tap02;
		
		
		public void SetCheck(bool bCheck)
		{
			if( bCheck == true )
			{
				board.SetTexture( tap02_select );
				board.render_queue_offset = 2;
			}
			else
			{
				board.SetTexture( tap02 );
				board.render_queue_offset = 0;
			}
		}
	}
}
