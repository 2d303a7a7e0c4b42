namespace TelteLor.UI
{
	/// <summary>
	/// The languages of the string table; the value is the language index.
	/// </summary>
	public enum MultiLangType
	{
		KOREAN = 0,
		ENGLISH = 1,
		JAPANESE = 2,
	}
}
