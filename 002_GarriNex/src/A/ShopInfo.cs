using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The cash shop as the session knows it: the package the server offered last (a product of
	/// the cash shop); revision moves with each offer. It is also the user's bought products
	/// (UserProductDataCollection): how often each product group was bought.
	/// </summary>
	public class ShopInfo : ModelData
	{
		public long new_package_id;

		Dictionary<int, UserProductData> user_products = new Dictionary<int, UserProductData>();

		public void SetNewPackage(long package_id)
		{
			this.new_package_id = package_id;
			this.revision++;
		}

		/// <summary>
		/// The server's list of bought products (product_group_id, product_play_count) replaces
		/// the known one.
		/// </summary>
		public void ParseUserProducts(List<object> list)
		{
			this.user_products.Clear();
			foreach (JsonDic dic in list)
			{
				UserProductData data = new UserProductData();
				data.product_group_id = dic.GetInt("product_group_id");
				data.product_play_count = dic.GetInt("product_play_count");
				this.user_products[data.product_group_id] = data;
			}
			this.revision++;
		}

		/// <summary>
		/// Null for a product group never bought.
		/// </summary>
		public UserProductData FindData(int product_group_id)
		{
			UserProductData data = null;
			this.user_products.TryGetValue(product_group_id, out data);
			return data;
		}
	}
}
