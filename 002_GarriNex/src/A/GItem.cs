namespace A
{
	/// <summary>
	/// A bag's item (agq) under the old model's name the guardian tutorial reads.
	/// </summary>
	public class GItem
	{
		agq item;

		public GItem(agq item)
		{
			this.item = item;
		}

		public static implicit operator agq(GItem g)
		{
			return g.item;
		}
	}
}
