/*
 * Builds a scrolling list of VIP benefits from pooled copies of item_source. Setup(rank) fills the
 * list with the positive-valued RefVipBenefit rows for one rank. It also fills the reward slot and
 * the label for points still needed, and shows the next and previous buttons only while another
 * rank exists in that direction, from 1 to UI_PremiumClub's max_rank. SetupMyBenefit lists the
 * user's current-rank benefits together with their remaining points. Update opens a description
 * panel while the reward slot is held down and closes it when the touch is released.
 */
namespace GarriNex.MainUI
{
	using TelteLor;
	using TelteLor.UI;
	using GameServer = DS.GameServer;
	using ab_game_item = A.GameItem;
	using Scene = TelteLor.Scene;
	using GarriNex.Popup;
	using GarriNex.SandBox;
	using System.Collections.Generic;
	using UnityEngine;
	public class UI_VipBenefit_Board : ScrollBoardControl
	{
		public UI_VipBenefit_Info_Item item_source;
		public TextLabel txt_title_desc;
		public TextLabel txt_remain_need;
		public UI_ItemSlot reward_slot;
		/// <summary>
		/// Indexed by the reward item's item_asset_type; an entry may be null, and then no panel
		/// opens.
		/// </summary>
		public UI_ItemGrid_Desc_Base[] descs;
		public ButtonControl btn_next;
		public ButtonControl btn_prev;
		/// <summary>
		/// The rank now on screen; Setup writes it and the paging buttons step it by one.
		/// </summary>
		private int cur_premium_rank;
		private UI_ItemGrid_Desc_Base cur_desc;
		public override void Start()
		{
			base.Start();
			if (btn_next != null)
			{
				this.btn_next.SetCallback(base.gameObject, "OnBtnNext");
			}
			if (btn_prev != null)
			{
				this.btn_prev.SetCallback(base.gameObject, "OnBtnPrev");
			}
			UI_ItemGrid_Desc_Base[] array = descs;
			for (int i = 0; i < array.Length; i++)
			{
				UI_ItemGrid_Desc_Base uI_ItemGrid_Desc_Base = array[i];
				if (uI_ItemGrid_Desc_Base != null)
				{
					// Every description panel starts hidden; only a press on the reward slot opens
					// one.
					uI_ItemGrid_Desc_Base.gameObject.SetActive(false);
				}
			}
		}
		public override void Update()
		{
			base.Update();
			// Input is handled only when this board's layer is the active input layer and the slot
			// holds a game item.
			if (base.input_layer != InputModule.layer || this.reward_slot == null || this.reward_slot.game_item == null)
			{
				return;
			}
			TouchData touchData = InputModule.SingleTouchDown();
			if (touchData != null && this.reward_slot.col == InputModule.HitCollider(touchData.pos))
			{
				this.cur_desc = this.descs[(int)this.reward_slot.game_item.item_asset_type];
				if (this.cur_desc != null)
				{
					this.cur_desc.gameObject.SetActive(true);
					this.cur_desc.Setup(this.reward_slot);
				}
			}
			// A release anywhere closes the open panel, not only a release on the slot.
			touchData = InputModule.SingleTouchUp();
			if (touchData != null)
			{
				if (this.cur_desc != null)
				{
					this.cur_desc.gameObject.SetActive(false);
				}
				this.cur_desc = null;
			}
		}
		private UI_VipBenefit_Info_Item MakeItem()
		{
			// The item is taken from the scene pool, given this board as owner and parented under
			// scroll_root.
			Transform transform = Scene.Pool.Spawn(this.item_source.transform);
			transform.gameObject.SetActive(true);
			UI_VipBenefit_Info_Item component = transform.GetComponent<UI_VipBenefit_Info_Item>();
			component.owner = this;
			Scene.ChildAttachData.AttachToParent(this.scroll_root, transform);
			return component;
		}
		private void SetupReward(RefVip.RefVip_Record ref_vip, bool rewarded)
		{
			// Without a reward slot the reward part is skipped and the rest of Setup still runs.
			if (this.reward_slot == null)
			{
				return;
			}
			this.reward_slot.MakeEmpty();
			ab_game_item ab_game_item;
			// Types 10, 30 and 70 show only an icon and an amount, using rank_reard_icon entries
			// 1, 0 and 2. Type 50 builds a full item from reward_item_ref_id. Any other type
			// leaves the slot empty after MakeEmpty.
			switch (ref_vip.reward_type)
			{
			case 10:
				this.reward_slot.icon.gameObject.SetActive(true);
				this.reward_slot.stock_count.gameObject.SetActive(true);
				this.reward_slot.icon.SetTexture(UI_PremiumClub.instance.rank_reard_icon[1]);
				this.reward_slot.stock_count.SetText(ref_vip.reward_amount.ToString());
				break;
			case 30:
				this.reward_slot.icon.gameObject.SetActive(true);
				this.reward_slot.stock_count.gameObject.SetActive(true);
				this.reward_slot.icon.SetTexture(UI_PremiumClub.instance.rank_reard_icon[0]);
				this.reward_slot.stock_count.SetText(ref_vip.reward_amount.ToString());
				break;
			case 50:
				ab_game_item = new ab_game_item();
				ab_game_item.SetItemData(ref_vip.reward_item_ref_id, ref_vip.reward_amount);
				this.reward_slot.Setup(ab_game_item);
				break;
			case 70:
				this.reward_slot.icon.gameObject.SetActive(true);
				this.reward_slot.stock_count.gameObject.SetActive(true);
				this.reward_slot.icon.SetTexture(UI_PremiumClub.instance.rank_reard_icon[2]);
				this.reward_slot.stock_count.SetText(ref_vip.reward_amount.ToString());
				break;
			default:
				break;
			}
			// The sold-out mark is shown when the caller reports the reward as already earned.
			this.reward_slot.sold_out.gameObject.SetActive(rewarded);
		}
		public void Setup(int premium_rank)
		{
			// The template is hidden and the old rows removed first, so paging never stacks rows
			// from several ranks.
			this.HideItem(this.item_source.transform);
			this.RemoveAllItems();
			this.cur_premium_rank = premium_rank;
			ani_premium_club premium_club = GameServer.GetInstance().GetUserData().premium_club;
			RefVip.RefVip_Record refVip_Record = RefVip.GetInstance().Get(premium_club.rank);
			RefVip.RefVip_Record refVip_Record2 = RefVip.GetInstance().Get(premium_rank);
			if (this.txt_remain_need != null)
			{
				// Points still needed are the viewed rank's premium_point minus the user's
				// accumulated_point. For example 500 − 320 shows 180, and a result of 0 or less
				// hides the label.
				int num = refVip_Record2.premium_point - premium_club.accumulated_point;
				if (num > 0)
				{
					this.txt_remain_need.gameObject.SetActive(true);
					this.txt_remain_need.SetText(num.ToString());
				}
				else
				{
					this.txt_remain_need.gameObject.SetActive(false);
				}
			}
			// The reward counts as earned when the user's own rank record has a premium_club value
			// at least that of the viewed rank. So viewing one's own or a lower rank shows it as
			// sold out.
			this.SetupReward(refVip_Record2, refVip_Record.premium_club >= refVip_Record2.premium_club);
			if (this.txt_title_desc != null)
			{
				this.txt_title_desc.SetText(MultiLangTable.GetString("VIP_RANK", new object[]
				{
					premium_rank.ToString()
				}));
			}
			List<UI_VipBenefit_Info_Item> list = new List<UI_VipBenefit_Info_Item>();
			RefVipBenefit.RefVipBenefit_Record[] array = RefVipBenefit.GetInstance().Get(premium_rank).ToArray();
			for (int i = 0; i < array.Length; i++)
			{
				RefVipBenefit.RefVipBenefit_Record refVipBenefit_Record = array[i];
				if (refVipBenefit_Record.benefit_value > 0)
				{
					UI_VipBenefit_Info_Item uI_VipBenefit_Info_Item = this.MakeItem();
					uI_VipBenefit_Info_Item.Setup(refVipBenefit_Record);
					list.Add(uI_VipBenefit_Info_Item);
				}
			}
			this.items = list.ToArray();
			// items must be assigned before PostBuildItemList so the board lays out the new rows.
			base.PostBuildItemList();
			if (this.btn_next != null)
			{
				// Next is hidden at max_rank and Prev at rank 1, matching the bounds checked in
				// OnBtnNext and OnBtnPrev.
				if (UI_PremiumClub.instance.max_rank == this.cur_premium_rank)
				{
					this.btn_next.gameObject.SetActive(false);
				}
				else
				{
					this.btn_next.gameObject.SetActive(true);
				}
			}
			if (this.btn_prev != null)
			{
				if (this.cur_premium_rank > 1)
				{
					this.btn_prev.gameObject.SetActive(true);
				}
				else
				{
					this.btn_prev.gameObject.SetActive(false);
				}
			}
		}
		public void SetupMyBenefit()
		{
			this.HideItem(this.item_source.transform);
			this.RemoveAllItems();
			ani_premium_club premium_club = GameServer.GetInstance().GetUserData().premium_club;
			this.cur_premium_rank = premium_club.rank;
			List<UI_VipBenefit_Info_Item> list = new List<UI_VipBenefit_Info_Item>();
			// Only benefit types in the user's remained_point_list are listed. A type with no
			// record for the current rank, or with a value of 0 or less, is skipped. The buttons
			// and the reward slot are left as they were.
			ani_premium_club.t_remained_point[] remained_point_list = premium_club.remained_point_list;
			for (int i = 0; i < remained_point_list.Length; i++)
			{
				ani_premium_club.t_remained_point t_remained_point = remained_point_list[i];
				RefVipBenefit.RefVipBenefit_Record vipBenefit = RefVipBenefit.GetInstance().GetVipBenefit(premium_club.rank, t_remained_point.benefit_type);
				if (vipBenefit != null)
				{
					if (vipBenefit.benefit_value > 0)
					{
						UI_VipBenefit_Info_Item uI_VipBenefit_Info_Item = this.MakeItem();
						uI_VipBenefit_Info_Item.Setup(t_remained_point.benefit_type, vipBenefit.benefit_value, t_remained_point.remained_point);
						list.Add(uI_VipBenefit_Info_Item);
					}
				}
			}
			this.items = list.ToArray();
			base.PostBuildItemList();
		}
		private void OnBtnNext()
		{
			// The bound is checked again here, so the rank cannot leave 1..max_rank even if a
			// hidden button fires.
			if (UI_PremiumClub.instance.max_rank > this.cur_premium_rank)
			{
				this.cur_premium_rank++;
				this.Setup(this.cur_premium_rank);
			}
		}
		private void OnBtnPrev()
		{
			if (this.cur_premium_rank > 1)
			{
				this.cur_premium_rank--;
				this.Setup(this.cur_premium_rank);
			}
		}
	}
}
