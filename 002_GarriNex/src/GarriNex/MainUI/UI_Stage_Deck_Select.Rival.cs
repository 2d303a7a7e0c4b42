using GarriNex.SandBox;
using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The team pick before a rival battle (the rival screen's challenge button): the rival of the
	/// bucket and the rule it is fought under, kept for the start (Show clears the rival).
	/// </summary>
	public partial class UI_Stage_Deck_Select
	{
		protected CD_PVP_RULE rival_rule;
		protected MercenaryOpponent rival;

		public void ShowRivalBattle(CD_PVP_RULE rule, MercenaryOpponent opponent)
		{
			Show(null, OfflineGameMode.PVP);
			rival_rule = rule;
			rival = opponent;
		}
	}
}
