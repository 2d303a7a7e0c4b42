namespace A
{
	/// <summary>
	/// The guardian under the names of the second decompiler dialect (GClass38: the stage
	/// achievement's reward slot).
	/// </summary>
	public sealed partial class Guardian
	{
		public void method_27(int ref_id, int level, int enchant) { this.SetRefLevelEnchant(ref_id, level, enchant); }
	}
}
