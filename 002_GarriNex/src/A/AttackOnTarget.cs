namespace A
{
	/// <summary>
	/// What an attack does to one target: hit the hit itself, effect the effect that comes with it.
	/// </summary>
	public sealed class AttackOnTarget
	{
		public AttackHit effect;
		public AttackHit hit;

		public AttackHit leftHit
		{
			get { return hit; }
		}

		public AttackHit rightHit
		{
			get { return effect; }
		}
	}
}
