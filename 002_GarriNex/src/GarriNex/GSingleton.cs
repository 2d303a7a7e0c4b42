namespace GarriNex
{
	/// <summary>
	/// One object of a class for the whole game, made on first use.
	/// </summary>
	public class GSingleton<T> where T : new()
	{
		static T _instance;

		public static T instance
		{
			get
			{
				if (_instance == null)
					_instance = new T();
				return _instance;
			}
		}
	}
}
