using TelteLor.MiniJSON;

namespace GarriNex.Field
{
	/// <summary>
	/// A battle's outcome as the server's battle records keep it.
	/// </summary>
	public class SandBoxTable
	{
		public JsonDic data = new JsonDic();
	}
}
