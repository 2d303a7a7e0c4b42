namespace GarriNex
{
	/// <summary>
	/// The points of the screens' ways told to the analytics (a design event each).
	/// </summary>
	public class TrackingPoints
	{
		public const string INVENTORY_GUARDIAN_LEADER_SET = "Inventory:Guardian:LeaderSet";
		public const string INVENTORY_GUARDIAN_LIST = "Inventory:Guardian:List";

		static TrackingPoints _instance = new TrackingPoints();
		public static TrackingPoints instance
		{
			get { return _instance; }
		}

		public void Tracking(string point)
		{
			GA.API.Design.NewEvent("Tracking:" + point);
		}
	}
}
