namespace A
{
	/// <summary>
	/// The session as the common result names it (Account): the current character.
	/// </summary>
	public sealed partial class agv
	{
		public static atj pc_data
		{
			get { return ahb.kxx().sws().svf(); }
		}
	}
}
