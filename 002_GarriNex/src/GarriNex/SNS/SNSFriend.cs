namespace GarriNex.SNS
{
	/// <summary>
	/// An SNS friend who plays the game (SNSFriends): the platform member's profile.
	/// </summary>
	public class SNSFriend
	{
		RENRELIAProfile profile;

		public SNSFriend(RENRELIAProfile profile)
		{
			this.profile = profile;
		}

		public string GetNickname()
		{
			return profile.GetNickname();
		}

		// 썸네일 (프로필 이미지가 없으면 빈 문자열)
		public string GetProfileImageUrl()
		{
			return profile.GetProfileImageURL(true);
		}

		/// <summary>
		/// The picture's file in the picture cache (PictureDataManager), one per member.
		/// </summary>
		public string GetProfileImageFilePath()
		{
			return "sns_profile_" + profile.GetMemberNo();
		}
	}
}
