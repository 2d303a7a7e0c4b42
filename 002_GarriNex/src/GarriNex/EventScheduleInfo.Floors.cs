using System.Collections.Generic;
using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// The event's floors: its season's event floors in RefMap, from the first on.
	/// </summary>
	public partial class EventScheduleInfo
	{
		public RefMap.RefMap_Floor[] floors
		{
			get
			{
				List<RefMap.RefMap_Floor> list = new List<RefMap.RefMap_Floor>();
				for (RefMap.RefMap_Floor floor = RefMap.GetInstance().GetFloorEvent(season_id, 1); floor != null; floor = RefMap.GetInstance().GetFloorEvent(season_id, list.Count + 1))
				{
					list.Add(floor);
				}
				return list.ToArray();
			}
		}
	}
}
