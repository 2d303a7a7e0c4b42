using A;

namespace GarriNex
{
	/// <summary>
	/// Which contents are open, as the event menus ask it: the contents of A.ContentsOpen, open by the
	/// character's level.
	/// </summary>
	public class ContentOpenManager
	{
		public static class ContentType
		{
			public const ContentsOpen.Contents EVENT_DROPGOLD = ContentsOpen.Contents.EVENT_DROPGOLD;
			public const ContentsOpen.Contents EVENT_POWER_OF_GALAXY = ContentsOpen.Contents.EVENT_POWER_OF_GALAXY;
			public const ContentsOpen.Contents EVENT_ESCAPE = ContentsOpen.Contents.EVENT_ESCAPE;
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

		public bool IsContentOpened(ContentsOpen.Contents content)
		{
			return ContentsOpen.GetInstance().IsOpen(content);
		}
	}
}
