namespace GarriNex.SandBox
{
	/// <summary>
	/// The design constants under the enchant screen's name: the one const table (ref_const, A.GameConstants).
	/// </summary>
	public class ConstTable
	{
		private static ConstTable _instance;

		public static ConstTable GetInstance()
		{
			if (_instance == null)
				_instance = new ConstTable();
			return _instance;
		}

		public double GetValue(string name)
		{
			return A.GameConstants.GetInstance().GetDouble(name);
		}
	}
}
