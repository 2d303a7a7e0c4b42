using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// A battle's record (BattleContext.battle_record): the entries the battle adds, in order.
	/// </summary>
	public sealed partial class BattleRecord
	{
		public List<object> entries = new List<object>();

		/// <summary>
		/// The record as it is sent: the list of entries.
		/// </summary>
		public List<object> GetEntries()
		{
			return this.entries;
		}
	}
}
