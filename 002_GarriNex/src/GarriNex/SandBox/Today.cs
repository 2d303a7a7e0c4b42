namespace GarriNex.SandBox
{
	/// <summary>
	/// Today's session as the crystal shop reads it: the account is the session model A.agv.
	/// </summary>
	public class Today
	{
		static Today _instance = new Today();
		public static Today instance
		{
			get { return _instance; }
		}

		public A.agv GetAccount()
		{
			return A.ahb.kxx().sws();
		}
	}
}
