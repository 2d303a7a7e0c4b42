namespace A
{
	/// <summary>
	/// The current character under the name the guardian's speech bubble reads (its level picks
	/// the tips).
	/// </summary>
	public sealed partial class GameSession
	{
		public PlayerCharacter Player
		{
			get { return GetCurrentCharacter(); }
		}
	}
}
