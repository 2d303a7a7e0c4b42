namespace A
{
	/// <summary>
	/// The item as the common result names it (BootyItem): a stock of an item of the table, and
	/// its kind, which picks the description.
	/// </summary>
	public sealed partial class GameItem
	{
		public int item_id
		{
			get { return this.item_ref_id; }
		}

		public int item_num
		{
			get { return this.count; }
		}

		public void SetIDAndCount(int item_ref_id, int count)
		{
			this.SetRefIdAndCount(item_ref_id, count);
		}

		public int showtype
		{
			get { return this.GetCategory(); }
		}
	}
}
