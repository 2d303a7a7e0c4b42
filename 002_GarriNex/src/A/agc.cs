namespace A
{
	/// <summary>
	/// How the user enters a battle (ass.jod): the map, the team type (1 with a friend's
	/// character, 0 alone) and the friend's account id, type and character uid.
	/// </summary>
	public sealed class agc
	{
		public int jnc;
		public int jnd;
		public string jne = string.Empty;
		public string jnf = string.Empty;
		public int jng;

		public void jnj(int map_ref_id, int team_type, string account_id, string account_type, int uid)
		{
			this.jnc = map_ref_id;
			this.jnd = team_type;
			this.jne = account_id;
			this.jnf = account_type;
			this.jng = uid;
		}
	}
}
