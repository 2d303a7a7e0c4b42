namespace GarriNex.Field
{
	/// <summary>
	/// A battle being replayed: the recorded battle it plays back.
	/// </summary>
	public class PVPReplayScene
	{
		protected PVPReplayData data;

		public PVPReplayScene(PVPReplayData data)
		{
			this.data = data;
		}

		public PVPReplayData GetReplayData()
		{
			return data;
		}
	}
}
