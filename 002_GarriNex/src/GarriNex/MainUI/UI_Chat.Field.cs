using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The chat window's minus button: the window is folded to its bar.
	/// </summary>
	public partial class UI_Chat
	{
		public bool minimized;

		public void OnBtnMinus(ButtonControl b)
		{
			minimized = true;
		}

		/// <summary>
		/// The window goes a layer below the current input layer, so the popup raised over it
		/// takes the touches.
		/// </summary>
		public void SetCurrentInputLayerDown()
		{
			BaseControl.SetInputLayer(transform, TelteLor.InputModule.layer - 1);
		}
	}
}
