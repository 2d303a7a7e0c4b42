namespace A
{
	/// <summary>
	/// What an attack does to one target: hwb the hit itself, hwa the effect that comes with it.
	/// </summary>
	public sealed class AttackOnTarget
	{
		public AttackHit hwa;
		public AttackHit hwb;

		public AttackHit leftHit
		{
			get { return hwb; }
		}

		public AttackHit rightHit
		{
			get { return hwa; }
		}
	}
}
