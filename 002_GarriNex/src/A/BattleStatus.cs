using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The status effects a battle object carries (acm.iaz()); revision goes up on each change,
	/// so the field's markers know to refresh.
	/// </summary>
	public sealed class BattleStatus : adq
	{
		public List<adi> effects = new List<adi>();

		public List<adi> iof()
		{
			return effects;
		}
	}
}
