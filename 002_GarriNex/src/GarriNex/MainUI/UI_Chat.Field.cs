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
	}
}
