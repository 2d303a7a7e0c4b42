namespace GarriNex.SB.ShareData
{
	/// <summary>
	/// The game's shared contexts (the sandbox's: GetSBContexts).
	/// </summary>
	public class GarrinexGameContext
	{
		static GarrinexGameContext _instance = new GarrinexGameContext();

		SBContexts sb_contexts = new SBContexts();

		public static GarrinexGameContext GetInstance()
		{
			return _instance;
		}

		public SBContexts GetSBContexts()
		{
			return sb_contexts;
		}
	}
}
