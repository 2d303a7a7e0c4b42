namespace A
{
	/// <summary>
	/// The cash shop as the session knows it: the package the server offered last (a product of
	/// the cash shop); revision moves with each offer.
	/// </summary>
	public class ShopInfo : adq
	{
		public long new_package_id;

		public void SetNewPackage(long package_id)
		{
			this.new_package_id = package_id;
			this.revision++;
		}
	}
}
