using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The essences as the client's model reads them: the item of an essence type at a grade.
	/// </summary>
	public sealed class EssenceTable
	{
		/// <summary>
		/// The item row of the essence; null when RefEssence has no essence of that type and grade.
		/// </summary>
		public static RefItem.RefItem_Record GetEssenceItem(int essence_type, int grade)
		{
			RefEssence.RefEssence_Record essence = RefEssence.GetRef(grade, essence_type);
			if (essence == null)
			{
				return null;
			}
			return RefItem.GetItem(essence.item_ref);
		}
	}
}
