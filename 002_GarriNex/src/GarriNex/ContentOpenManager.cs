using A;

namespace GarriNex
{
	/// <summary>
	/// Which contents are open, as the event menus ask it: the contents of A.avr, open by the
	/// character's level.
	/// </summary>
	public class ContentOpenManager
	{
		public static class ContentType
		{
			public const avr.avs EVENT_DROPGOLD = avr.avs.EVENT_DROPGOLD;
			public const avr.avs EVENT_POWER_OF_GALAXY = avr.avs.EVENT_POWER_OF_GALAXY;
			public const avr.avs EVENT_ESCAPE = avr.avs.EVENT_ESCAPE;
		}

		static ContentOpenManager _instance;
		public static ContentOpenManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ContentOpenManager();
				}
				return _instance;
			}
		}

		public bool IsContentOpened(avr.avs content)
		{
			return avr.rtd().rte(content);
		}
	}
}
