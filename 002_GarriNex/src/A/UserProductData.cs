namespace A
{
	/// <summary>
	/// How often the user bought a product group of the shop (product_play_count).
	/// </summary>
	public class UserProductData
	{
		public int product_group_id;
		public int product_play_count;
	}
}
