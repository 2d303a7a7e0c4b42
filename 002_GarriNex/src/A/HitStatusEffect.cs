namespace A
{
	/// <summary>
	/// A status effect a hit puts on (effect).
	/// </summary>
	public sealed class HitStatusEffect
	{
		public adi effect;

		public HitStatusEffect(adi effect)
		{
			this.effect = effect;
		}
	}
}
