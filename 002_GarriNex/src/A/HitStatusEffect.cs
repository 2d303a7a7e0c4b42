namespace A
{
	/// <summary>
	/// A status effect a hit puts on (effect).
	/// </summary>
	public sealed class HitStatusEffect
	{
		public StatusEffect effect;

		public HitStatusEffect(StatusEffect effect)
		{
			this.effect = effect;
		}
	}
}
