namespace GarriNex.SNS
{
	/// <summary>
	/// An SNS friend who plays the game (SNSFriends).
	/// </summary>
	public class SNSFriend
	{
		public string account_id;
		public string nickname;
	}
}
