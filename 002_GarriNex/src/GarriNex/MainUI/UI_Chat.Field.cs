using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The chat window's minus button: the window is folded to its bar.
	/// </summary>
	public partial class UI_Chat
	{
		public bool minimized;
		// 후원 NPC가 채팅창에 한 말 (NPC, 말)
		public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>> sponsor_messages = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>>();

		public void OnBtnMinus(ButtonControl b)
		{
			minimized = true;
		}

		/// <summary>
		/// The window goes a layer below the current input layer, so the popup raised over it
		/// takes the touches.
		/// </summary>
		public void MercenarySponsorMessage(int npc_id, string message)
		{
			sponsor_messages.Add(new System.Collections.Generic.KeyValuePair<int, string>(npc_id, message));
		}

		public void SetCurrentInputLayerDown()
		{
			BaseControl.SetInputLayer(transform, TelteLor.InputModule.layer - 1);
		}
	}
}
