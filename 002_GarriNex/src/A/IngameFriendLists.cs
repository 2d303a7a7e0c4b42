namespace A
{
	/// <summary>
	/// The user's in-game friend lists and counts (GameSession.GetFriendLists()).
	/// </summary>
	public sealed class IngameFriendLists
	{
		private IngameFriendList friends = new IngameFriendList();
		private IngameFriendList recommended = new IngameFriendList();
		private IngameFriendList invitations = new IngameFriendList();
		private IngameFriendList sent_invitations = new IngameFriendList();

		public int invitation_count;
		public int max_friend_count;

		// 친구
		public IngameFriendList GetFriends()
		{
			return this.friends;
		}

		// 추천 친구
		public IngameFriendList GetRecommended()
		{
			return this.recommended;
		}

		// 받은 초대
		public IngameFriendList GetInvitations()
		{
			return this.invitations;
		}

		// 보낸 초대
		public IngameFriendList GetSentInvitations()
		{
			return this.sent_invitations;
		}

		// 팀 선택의 이름 (GetFriendInfo): 친구 목록
		public IngameFriendList GetFriendInfo()
		{
			return this.friends;
		}

		public void SetInvitationCount(int invitation_count)
		{
			this.invitation_count = invitation_count;
		}

		public void SetMaxFriendCount(int max_friend_count)
		{
			this.max_friend_count = max_friend_count;
		}
	}
}
