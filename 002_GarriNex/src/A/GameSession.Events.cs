using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The events the server controls (A.ScheduledEvent), as it last gave them (the event goblin shop's
	/// event among them).
	/// </summary>
	public sealed partial class GameSession
	{
		public List<ScheduledEvent> controlled_events = new List<ScheduledEvent>();

		/// <summary>
		/// Replaces the events held with the server's list.
		/// </summary>
		public void SetControlledEvents(List<object> events)
		{
			this.controlled_events.Clear();
			if (events == null)
			{
				return;
			}
			foreach (JsonDic info in events)
			{
				ScheduledEvent ev = new ScheduledEvent();
				ev.Parse(info);
				this.controlled_events.Add(ev);
			}
		}
	}
}
