namespace A
{
	/// <summary>
	/// The guardian as the common result reads it: how far its exp is into the level.
	/// </summary>
	public sealed partial class Guardian
	{
		public float exp_percent
		{
			get { return GetExpRatio(); }
		}
	}
}
