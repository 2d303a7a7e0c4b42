namespace A
{
	/// <summary>
	/// The session as the common result names it (Account): the current character.
	/// </summary>
	public sealed partial class GameSession
	{
		public static PlayerCharacter pc_data
		{
			get { return GameServerClient.GetInstance().GetSession().GetCurrentCharacter(); }
		}
	}
}
