using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The way to the events: which energy event (event type 511) discounts a map type's play
	/// energy now, from the schedules the server last gave.
	/// </summary>
	public class UI_MoveToEvent : MonoBehaviour
	{
		private static UI_MoveToEvent _instance;
		public static UI_MoveToEvent instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_MoveToEvent", typeof(GameObject)));
					obj.name = "UI_MoveToEvent";
					_instance = obj.GetComponent<UI_MoveToEvent>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The energy event of that map type, open or not; null when there is none.
		/// </summary>
		public EventScheduleInfo GetEventMapTypedEnergyInfo(int map_type)
		{
			foreach (EventScheduleInfo info in EventManager.GetInstance().GetEventsByType(511))
			{
				if (info.energy_reduce.map_type == map_type)
				{
					return info;
				}
			}
			return null;
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
