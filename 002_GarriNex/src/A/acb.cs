namespace A
{
	/// <summary>
	/// What an attack does to one target: hwb the hit itself, hwa the effect that comes with it.
	/// </summary>
	public sealed class acb
	{
		public aca hwa;
		public aca hwb;

		public aca leftHit
		{
			get { return hwb; }
		}

		public aca rightHit
		{
			get { return hwa; }
		}
	}
}
