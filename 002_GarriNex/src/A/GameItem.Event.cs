namespace A
{
	/// <summary>
	/// The item under the names of the second decompiler dialect (GClass55: the event screens'
	/// reward slots).
	/// </summary>
	public sealed partial class GameItem
	{
		public int Int32_0 { get { return this.item_ref_id; } }
		public void method_0(int item_ref_id, int count) { this.SetRefIdAndCount(item_ref_id, count); }
		public int method_15() { return this.GetGuardianId(); }
		public static string smethod_4(int grade) { return GetGradeFrameResourcePath(grade); }
	}
}
