using System.Collections;
using TelteLor.MiniJSON;
using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The friends' guardians on the team pick of a stage (the server's friends' leaders that may
	/// assist): one picked into a slot goes with its friend into the stage. A long press on a
	/// guardian of the boards tells its type and class while it is held.
	/// </summary>
	public partial class UI_Stage_Deck_Select
	{
		public UI_SelectDeck_Board_FriendGuardian friend_board;
		public UI_Guardian_Info_Help guardian_help;

		/// <summary>
		/// None before a PvP or rival battle.
		/// </summary>
		IEnumerator SetupFriendBoard()
		{
			friend_board.gameObject.SetActive(map != null);
			if (map == null)
			{
				yield break;
			}
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().LoadFriendGuardians(result);
			friend_board.Refrsh();
			friend_board.RefreshDeckRegisterState(selected_slot);
		}

		/// <summary>
		/// The friend's guardian in the deck, null when none is.
		/// </summary>
		public FriendGuardians.FriendGuardian GetFriendGuardianInDeck()
		{
			foreach (FriendGuardians.FriendGuardian friend in GameServerClient.GetInstance().GetSession().GetFriendModule().GetFriendInfo().GetFriendPVs().Values)
			{
				if (deck.Contains(friend))
				{
					return friend;
				}
			}
			return null;
		}

		public void SelectDeepTouched(UI_SelectDeck_Item item)
		{
			guardian_help.Show(item.GetGuardian());
		}
	}
}
