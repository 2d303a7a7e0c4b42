using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// Whether a content is open to the current character: each opens at the level the const
	/// table gives it (content_open_level_&lt;name&gt;).
	/// </summary>
	public class ContentOpenChecker
	{
		public enum ContentType
		{
			Decompose,
		}

		private static ContentOpenChecker _instance;

		public static ContentOpenChecker GetInstance()
		{
			if (_instance == null)
				_instance = new ContentOpenChecker();
			return _instance;
		}

		public bool IsOpened(ContentType type)
		{
			return GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetLevel() >= GameConstants.GetInstance().GetInt("content_open_level_" + type.ToString().ToLower());
		}
	}
}
