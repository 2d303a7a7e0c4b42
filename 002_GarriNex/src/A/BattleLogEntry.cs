using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A battle log entry as it is sent: its kind and values.
	/// </summary>
	public sealed class BattleLogEntry
	{
		public JsonDic data = new JsonDic();

		public BattleLogEntry(string kind)
		{
			data.Add("kind", kind);
		}
	}
}
