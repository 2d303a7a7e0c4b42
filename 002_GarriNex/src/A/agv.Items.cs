namespace A
{
	/// <summary>
	/// The session under the names the item screens read it by.
	/// </summary>
	public sealed partial class agv
	{
		// 지금 캐릭터
		public atj GetCharData()
		{
			return this.svf();
		}
	}
}
