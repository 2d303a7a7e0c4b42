namespace A
{
	/// <summary>
	/// The session's friends as the team pick's friend board names them (GetFriendModule()).
	/// </summary>
	public sealed partial class GameSession
	{
		public IngameFriendLists GetFriendModule()
		{
			return GetFriendLists();
		}
	}
}
