namespace A
{
	/// <summary>
	/// The user's challenge mode, from the challenge info the server last gave (kdf).
	/// </summary>
	public sealed partial class agv
	{
		public awl suf()
		{
			return new awl(this.challenge_info);
		}
	}
}
