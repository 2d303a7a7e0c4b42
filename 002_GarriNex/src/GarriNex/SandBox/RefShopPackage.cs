using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	/// <summary>
	/// What a package product holds: per package (a premium product's ref id), its products in
	/// index order, each an item, gold, diamonds, a guardian or rubies, and its count.
	/// </summary>
	public class RefShopPackage : RefDataTable
	{
		public class RefShopPackage_Record : RefDataRecord
		{
			public int package_id;
			public int index;
			public int product_type;
			public int product_target_ref_id;
			public int count;
		}

		private MultiMap<int, RefShopPackage_Record> _table_data = new MultiMap<int, RefShopPackage_Record>();

		public static RefShopPackage GetInstance()
		{
			return (RefShopPackage)RefData.GetInstance().GetRefTableData("ref_shop_package");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		// key "package:index"
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefShopPackage_Record record = new RefShopPackage_Record();
			_table_data.Add(int.Parse(key.Split(':')[0]), record);
			return record;
		}

		/// <summary>
		/// The package's products (a copy the caller may sort); empty for an unknown package.
		/// </summary>
		public List<RefShopPackage_Record> GetPackageProductList(int package_id)
		{
			List<RefShopPackage_Record> found = null;
			List<RefShopPackage_Record> list = new List<RefShopPackage_Record>();
			if (_table_data.TryGetValue(package_id, ref found))
			{
				list.AddRange(found);
			}
			return list;
		}
	}
}
