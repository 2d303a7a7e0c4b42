namespace GarriNex.DataEnum
{
	/// <summary>
	/// The kinds of goods a shop slot sells (the point shop's product_type).
	/// </summary>
	public class GSpiProduct
	{
		public static class enProductType
		{
			public const int syGuardian = 1;	// a guardian of the product's ref id
			public const int syRuneItem = 2;	// items of the product's ref id
		}
	}
}
