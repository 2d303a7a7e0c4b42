namespace A
{
	/// <summary>
	/// The item as the reward screens name it (GameitemList, ab_game_item): a stock of an item of
	/// the table.
	/// </summary>
	public sealed partial class GameItem
	{
		public void StockUp(int item_ref_id, int count)
		{
			this.SetRefIdAndCount(item_ref_id, count);
		}

		// InvenItem (우편, 패키지): 테이블의 아이템으로 (개수만큼)
		public void Setup(int item_ref_id, int count)
		{
			this.SetRefIdAndCount(item_ref_id, count);
		}

		// RefItem.Record (패키지 세트의 보너스 보상)
		public void SetData(int item_ref_id, int count)
		{
			this.SetRefIdAndCount(item_ref_id, count);
		}

		/// <summary>
		/// A reward's star range (packet_info "min:max") in the text of that key; the info as it
		/// is when it names no range.
		/// </summary>
		public static string GetType(string packet_info, string key)
		{
			string[] range = packet_info.Split(':');
			if (range.Length != 2)
				return packet_info;
			return TelteLor.UI.MultiLangTable.GetString(key, range[0], range[1]);
		}

		// Cs_Item (우편 보상)
		public void SetItem(int item_ref_id, int count)
		{
			this.SetRefIdAndCount(item_ref_id, count);
		}

		public int Get_Grade()
		{
			return this.GetItemGrade();
		}

		public string Get_Name()
		{
			return this.GetName();
		}

		public UnityEngine.Texture Get_Icon_Tex()
		{
			return UnityEngine.Resources.Load<UnityEngine.Texture>(GetIconResourcePath(this.GetItemData()));
		}

		public static UnityEngine.Texture GetItemGradeBase(int grade)
		{
			return UnityEngine.Resources.Load<UnityEngine.Texture>(GetBoardTexture(grade));
		}

		// InvenItem: 등급의 보드
		public static string GetBoardTexture(int grade)
		{
			return GarriNex.MainUI.BoardTextures.GetBoardTex(grade);
		}

		// ab_game_item: 테이블의 아이템으로 (개수만큼)
		public void SetItemData(int item_ref_id, int count)
		{
			this.SetRefIdAndCount(item_ref_id, count);
		}

		/// <summary>
		/// Not yet seen by the user (the new mark).
		/// </summary>
		public bool is_first_receive
		{
			get { return !this.confirmed; }
			set { this.confirmed = !value; }
		}

		// 인벤토리 분류 (2 물약, 4 소환석)
		public int InventoryType
		{
			get { return this.GetCategory(); }
		}

		// 설명 창의 분류 (ab_game_item: InventoryType과 같음)
		public int item_asset_type
		{
			get { return this.GetCategory(); }
		}
	}
}
