namespace A
{
	/// <summary>
	/// The character's worn items (AtcGuardianData) over its inventory.
	/// </summary>
	public sealed partial class atj
	{
		public AtcGuardianData GetGuardian()
		{
			return new AtcGuardianData(this.tgo());
		}
	}
}
