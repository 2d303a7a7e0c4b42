namespace GarriNex.SNS
{
	/// <summary>
	/// An SNS friend who plays the game (SNSFriends).
	/// </summary>
	public partial class SNSFriend
	{
	}
}
