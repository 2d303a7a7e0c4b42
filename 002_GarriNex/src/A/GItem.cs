namespace A
{
	/// <summary>
	/// A bag's item (GameItem) under the old model's name the guardian tutorial reads.
	/// </summary>
	public class GItem
	{
		GameItem item;

		public GItem(GameItem item)
		{
			this.item = item;
		}

		public static implicit operator GameItem(GItem g)
		{
			return g.item;
		}
	}
}
