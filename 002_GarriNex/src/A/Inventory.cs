namespace A
{
	/// <summary>
	/// The character's bag (CharacterItems) under the old model's name the guardian tutorial reads: its items
	/// of a kind, each as a GItem.
	/// </summary>
	public class Inventory
	{
		CharacterItems bag;

		public Inventory(CharacterItems bag)
		{
			this.bag = bag;
		}

		public static implicit operator Inventory(CharacterItems bag)
		{
			return new Inventory(bag);
		}

		public GItem[] getGItems(short stock_type)
		{
			GameItem[] items = bag.GetItemsOfStockType(stock_type);
			GItem[] list = new GItem[items.Length];
			for (int i = 0; i < items.Length; i++)
				list[i] = new GItem(items[i]);
			return list;
		}
	}
}
