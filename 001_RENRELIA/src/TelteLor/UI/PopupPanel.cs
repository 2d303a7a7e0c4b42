using UnityEngine;

namespace TelteLor.UI
{
	/// <summary>
	/// A popup window: fades in and out as an AlphaFader, its content placed under scale_pivot.
	/// </summary>
	public class PopupPanel : AlphaFader
	{
		public Transform scale_pivot;
	}
}
