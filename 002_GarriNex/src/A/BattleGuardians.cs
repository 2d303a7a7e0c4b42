namespace A
{
	/// <summary>
	/// The guardians a battle takes: the user's deck by uid and the friend's guardian picked for it.
	/// </summary>
	public sealed class BattleGuardians
	{
		/// <summary>
		/// The user's guardians (the session's).
		/// </summary>
		public System.Collections.Generic.List<Guardian> GetUserGuardians()
		{
			return GarriNex.GuardianManager.instance.GetGuardians();
		}

		public static class rxb
		{
			static FriendGuardians.FriendGuardian friend_guardian;

			/// <summary>
			/// The friend's guardian picked for the next battle; null when none is.
			/// </summary>
			public static void SetFriendGuardian(FriendGuardians.FriendGuardian friend)
			{
				friend_guardian = friend;
			}

			/// <summary>
			/// The user's guardians of the deck's uids, in the deck's order.
			/// </summary>
			public static Guardian[] GetDeckGuardians(long[] guardian_uids)
			{
				return GarriNex.GuardianManager.instance.GetGuardiansBySlot(guardian_uids);
			}

			/// <summary>
			/// The friend's guardian picked, as the friend's (null when none is).
			/// </summary>
			public static FriendGuardians.FriendGuardian GetFriendGuardian()
			{
				return friend_guardian;
			}

			public static Guardian GetFriendGuardianAsGuardian()
			{
				return friend_guardian != null ? (Guardian)friend_guardian : null;
			}
		}
	}
}
