using System.Collections;
using TelteLor.MiniJSON;

namespace A {
	public sealed partial class GameServerClient {
		/// <summary>
		/// Wears the current character's item; on "ok" the character's items and equip slots are
		/// the server's.
		/// </summary>
		public IEnumerator EquipItem(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("equip_item_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		/// <summary>
		/// Takes the current character's item off, back into the bag.
		/// </summary>
		public IEnumerator UnequipItem(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("unequip_item_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		// 사용 (물약 등)
		public IEnumerator UseItem(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("use_item_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		/// <summary>
		/// Uses a potion of a charge (hp, or a battle-finish charge counted on the VIP record).
		/// </summary>
		public IEnumerator UseChargeItem(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("use_charge_item_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		// 사용 (돈 주머니, 경험치, 우정 포인트: 물약의 효과대로)
		public IEnumerator UseMoneyPotion(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("use_item_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		public IEnumerator UseExpPotion(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.UseMoneyPotion(item_uid, arg_recv_info);
		}

		public IEnumerator UseFriendshipPotion(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.UseMoneyPotion(item_uid, arg_recv_info);
		}

		/// <summary>
		/// Makes the piece's item of enough pieces; "result_item" is the new item, in the bag.
		/// </summary>
		public IEnumerator CombineItem(int item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("combine_item_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		/// <summary>
		/// Opens a chest; "item_count" lists the items it gave (uid and count), already in the bag.
		/// </summary>
		public IEnumerator OpenChest(long item_uid, long arena_retry, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("open_chest_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		// 판매
		public IEnumerator SellItem(long item_uid, int count, JsonDic arg_recv_info)
		{
			JsonDic send_msg = this.ItemMsg(item_uid);
			send_msg.Add("count", count);
			yield return this.ItemRequest("sell_item_req", send_msg, arg_recv_info);
		}

		// 인벤토리 확장
		public IEnumerator ExpandInventory(JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("expand_inventory_req", new JsonDic(), arg_recv_info);
		}

		/// <summary>
		/// Starts breaking the item down into the count's result (the decomposition slot chosen).
		/// </summary>
		public IEnumerator StartDecompose(JsonDic arg_recv_info, long item_uid, int count)
		{
			JsonDic send_msg = this.ItemMsg(item_uid);
			send_msg.Add("count", count);
			yield return this.ItemRequest("decompose_start_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Takes the finished decomposition's result into the bag.
		/// </summary>
		public IEnumerator TakeDecomposeResult(JsonDic arg_recv_info, long item_uid)
		{
			yield return this.ItemRequest("decompose_take_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		// 분해 즉시 완료 (캐시)
		public IEnumerator DecomposeNowComplete(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("decompose_now_complete_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		// 분해 슬롯 확장
		public IEnumerator ExpandDecomposeSlot(JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("expand_decompose_slot_req", new JsonDic(), arg_recv_info);
		}

		// 소켓석 빼기 (슬롯 1..3)
		public IEnumerator UnequipSocketStone(long item_uid, int slot, JsonDic arg_recv_info)
		{
			JsonDic send_msg = this.ItemMsg(item_uid);
			send_msg.Add("slot", slot);
			yield return this.ItemRequest("unequip_socket_stone_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Enchants the item (a stone in a socket of parent_uid's item when parent_uid is not 0)
		/// with the materials (uid 0: an empty material slot).
		/// </summary>
		public IEnumerator EnchantItem(long item_uid, long parent_uid, long[] material_uids, JsonDic arg_recv_info)
		{
			JsonDic send_msg = this.ItemMsg(item_uid);
			if (parent_uid != 0)
			{
				send_msg.Add("parent_uid", parent_uid);
			}
			System.Collections.Generic.List<object> materials = new System.Collections.Generic.List<object>();
			foreach (long uid in material_uids)
			{
				if (uid != 0)
				{
					materials.Add(uid);
				}
			}
			send_msg.Add("material_uids", materials);
			yield return this.ItemRequest("enchant_item_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Turns the stone (in a socket of parent_uid's item when parent_uid is not 0) to its
		/// effect option (1 to 3), for the table's gold and change stones.
		/// </summary>
		public IEnumerator ChangeSocketOption(long item_uid, long parent_uid, short option, JsonDic arg_recv_info)
		{
			JsonDic send_msg = this.ItemMsg(item_uid);
			if (parent_uid != 0)
			{
				send_msg.Add("parent_uid", parent_uid);
			}
			send_msg.Add("option", (int)option);
			yield return this.ItemRequest("change_socket_option_req", send_msg, arg_recv_info);
		}

		JsonDic ItemMsg(long item_uid)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("item_uid", item_uid);
			return send_msg;
		}

		/// <summary>
		/// Sends an item request; on "ok" the current character's items, equip slots, bag size and
		/// decomposition, and the user's totals, are what the server answered.
		/// </summary>
		IEnumerator ItemRequest(string req_name, JsonDic send_msg, JsonDic arg_recv_info)
		{
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest(req_name, send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				PlayerCharacter pc = this.session.GetCurrentCharacter();
				if (recv_info.ContainsKey("_pc"))
				{
					pc.Parse(recv_info.GetDic("_pc"));
				}
				if (recv_info.ContainsKey("items"))
				{
					pc.ParseItems(recv_info.GetArray("equip_slots"), recv_info.GetArray("items"));
				}
				if (recv_info.ContainsKey("inventory_size"))
				{
					pc.inventory_size = recv_info.GetInt("inventory_size");
				}
				if (recv_info.ContainsKey("_decompose"))
				{
					pc.GetDecomposition().Parse(recv_info.GetDic("_decompose"));
				}
				if (recv_info.ContainsKey("_goblin_shop"))
				{
					pc.GetGoblinShops().Parse(recv_info.GetDic("_goblin_shop"));
				}
				if (recv_info.ContainsKey("user_vip"))
				{
					this.session.SetVip(recv_info.GetDic("user_vip"));
				}
				this.session.SetUserGame(recv_info.GetDic("_user_game"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}
	}
}
