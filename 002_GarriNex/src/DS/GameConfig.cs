using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace DS
{
	/// <summary>
	/// The server's settings the PvP screens show (costs, rp to a match), by name.
	/// </summary>
	public class GameConfig
	{
		static GameConfig instance;

		public static GameConfig GetInstance()
		{
			if (instance == null)
			{
				instance = new GameConfig();
			}
			return instance;
		}

		Dictionary<string, double> values = new Dictionary<string, double>();

		public void Set(JsonDic config)
		{
			foreach (KeyValuePair<string, object> pair in config)
			{
				values[pair.Key] = config.GetDouble(pair.Key);
			}
		}

		/// <summary>
		/// The setting's value; 0 for one the server has not given.
		/// </summary>
		public double get_exist(string key)
		{
			double value = 0;
			values.TryGetValue(key, out value);
			return value;
		}
	}
}
