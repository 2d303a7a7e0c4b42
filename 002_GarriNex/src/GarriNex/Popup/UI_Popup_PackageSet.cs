/*
 * Shows a popup for one shop bundle of package groups and lets the player claim a bonus package
 * once at least two of those groups are used up. The `instance` property loads the popup prefab on
 * first use, attaches it to the camera and sends `InitSingleton`, which wires the buttons and
 * hides the popup again. `ShowPackageGroups` stores the bundle id and calls `UpdatePackageInfo`,
 * which reads the reference tables and the user's purchase counts to fill the package views and
 * the bonus area. `OnBtnClaimBonus` sends the purchase request, shows the rewards, refreshes other
 * open screens and then rebuilds this popup. Each frame `Process_Input` opens an item tooltip
 * while a package slot is held and closes it on release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

using A;

using GarriNex.SandBox;
using UserProductDataCollection = A.ShopInfo;

namespace GarriNex.Popup
{
	public class UI_Popup_PackageSet : PopupPanel
	{
		public ButtonControl btn_close;

		public TextLabel txt_title;
		public TextLabel txt_subtitle;
		public TextLabel txt_bonus_desc;
		public ButtonControl btn_bonus_claim;
		public ThreeDivFrame board_btn_bonus_claim;
		public TextLabel txt_btn_bonus_claim;
		public GarriNex.MainUI.UI_CashShopItemPackage[] packages;
		public GarriNex.MainUI.UI_CashShopItemPackage bonus_package;
		
		/// <summary>
		/// Bundle whose groups are shown; it is set only by `ShowPackageGroups` and read by
		/// `UpdatePackageInfo`.
		/// </summary>
		int _bundle_id;
		
		/// <summary>
		/// Bonus premium record taken from the third sorted group; it stays null until
		/// `UpdatePackageInfo` sets it, and `OnBtnClaimBonus` does nothing while it is null.
		/// </summary>
		RefShopPremium.RefShopPremium_Record ref_bonus_premium;
		
		public FrameBoard_Anchor pos_tooltip_end;
		public GarriNex.MainUI.UI_TooltipRoot tooltip_root;
		/// <summary>
		/// Slot under the current touch-down; it is null when the touch missed every slot or after
		/// release.
		/// </summary>
		GarriNex.MainUI.UI_CashShopPackageSlot down_slot;

		static UI_Popup_PackageSet _instance = null;

		public static bool IsShow()
		{
			// Unlike `instance`, this never creates the popup, so it reports false before first
			// use.
			return _instance != null && _instance.gameObject.activeSelf;
		}

		public static UI_Popup_PackageSet instance
		{
			get
			{
				if(_instance == null)
				{
					GameObject res = GameObject.Instantiate(Resources.Load("ui/UI_Popup_PackageSet", typeof(GameObject))) as GameObject;
					_instance = res.GetComponent<UI_Popup_PackageSet>();
					
					if(_instance != null)
					{

						// The object is activated before `InitSingleton` is sent by name, and
						// `InitSingleton` deactivates it again, so creating the instance leaves
						// the popup hidden.
						GarriNex.MainUI.MainUI_AttachData.AttachToCamera(_instance);

						res.SetActive(true);
						
						_instance.SendMessage("InitSingleton");
					}
				}
				
				return _instance; 
			}
		}
		
		void InitSingleton()
		{
			btn_close.SetCallback(gameObject, "OnBtnClose");
			btn_bonus_claim.SetCallback(gameObject, "OnBtnClaimBonus");
			
			tooltip_root.gameObject.SetActive(false);
			
			gameObject.SetActive(false);
		}
		
		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}
		
		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				// Deactivation waits for the fade-out to end, so `Hide` leaves the object active
				// while it fades out.
				gameObject.SetActive(false);
			}
		}
		
		public void ShowPackageGroups(int bundle_id)
		{
			// A call while the popup is open returns early and keeps the old bundle id.
			if(this.gameObject.activeSelf == true) return;
			
			this.gameObject.SetActive(true);
			
			FadeIn();
			
			// Raises the input layer so this popup takes input above the screens below it; `Hide`
			// lowers it again.
			InputModule.LayerUp();
			
			BaseControl.SetInputLayer(this.transform, InputModule.layer);
			
			// Cleared so a claim cannot use a record from an earlier bundle before
			// `UpdatePackageInfo` sets it.
			ref_bonus_premium = null;
			
			_bundle_id = bundle_id;
			
			UpdatePackageInfo();
		}
		
		public void Hide()
		{
			if(this.gameObject.activeSelf == false) return;
			
			FadeOut();
			
			InputModule.LayerDown();

			// The bottom of the main HUD comes back only when the premium shop is not open.
			if (GarriNex.MainUI.MainControl.instance != null && GarriNex.MainUI.UI_PremiumShop.instance.gameObject.activeSelf == false)
			{
				GarriNex.MainUI.BgManager.ShowMainHud_Bottom();
			}
		}
		
		void UpdatePackageInfo()
		{
			List<RefShopBundleProductGroup.RefShopBundleProductGroup_Record> record_bundle_groups = RefShopBundleProductGroup.GetInstance().Get(_bundle_id);
			
			// Sorting by seq fixes which group is at index 2, where the bonus premium is read
			// from.
			record_bundle_groups.Sort(new CompairBundleGroupData());
				
			if(record_bundle_groups.Count != 3)
			{
				Debug.LogError(string.Format("2+1PackageGroupSet({0}) Contain Package {1}", _bundle_id, record_bundle_groups.Count));
			}
			
			UserProductDataCollection user_products = GameData.instance.main_game.user_data.GetUserProductDataCollection();
			
			int i;
			int purchased_package_count = 0;
			// Holds the localized main title of each group, which fill the bonus description's
			// format arguments.
			string[] param_args = new string[record_bundle_groups.Count];
			
			// The loop runs over the package views, not the groups: views without a group are
			// hidden, and groups beyond the number of views are not shown.
			for(i = 0; i < packages.Length; ++i)
			{
				if(i < record_bundle_groups.Count)
				{
					List<RefShopPurchase.RefShopPurchase_Record> record_purchases = RefShopPurchase.GetInstance().GetCashPackageGroup(record_bundle_groups[i].product_group_id);
					
					packages[i].gameObject.SetActive(true);
					// Only the first purchase record of each group drives its view and its
					// purchase check.
					packages[i].Setup(record_purchases[0]);
					
					RefShopProductGroup.RefShopProductGroup_Record record_product_group = RefShopProductGroup.GetInstance().Get(record_purchases[0].product_group_id);
					
					RefShopBoughtCondition.RefShopBoughtCondition_Record record_bought_cond = RefShopBoughtCondition.GetInstance().GetRefData(record_purchases[0].product_group_id);
					UserProductData user_data = user_products.FindData(record_purchases[0].product_group_id);
					
					// A group counts as purchased once the play count reaches the condition's
					// `available_count`; for example, with `available_count` 1 and a play count of
					// 1 it counts. A group with no user data or no condition does not count.
					if(user_data != null && record_bought_cond != null && user_data.product_play_count >= record_bought_cond.available_count)
					{
						++purchased_package_count;
					}

					param_args[i] = MultiLangTable.GetString(record_product_group.title_script_main);
				}
				else
				{
					packages[i].gameObject.SetActive(false);
				}
			}
			
			List<RefShopPremium.RefShopPremium_Record> premiums = RefShopPremium.GetInstance().GetRefDataList(record_bundle_groups[2].product_group_id);
			
			ref_bonus_premium = premiums[0];
			
			bonus_package.Setup(ref_bonus_premium);
			
			// With three groups, owning any two (count 2) is enough to show the claim button.
			btn_bonus_claim.gameObject.SetActive(purchased_package_count >= 2);
			
			// The button's active state set just above decides this branch: hidden means the
			// description is shown instead.
			if(btn_bonus_claim.gameObject.activeSelf == false)
			{
				txt_bonus_desc.gameObject.SetActive(true);
				
				string desc_text = MultiLangTable.GetString("POPUP_BUNDLE_BONUS_PACKAGE_DESC", param_args);
				
				TextLabel.TextBlock[] blocks = TextLabel.MakeTextBlocks(desc_text, false);

				txt_bonus_desc.SetTextBlocks(blocks);
				
			}
			else
			{
				txt_bonus_desc.gameObject.SetActive(false);
				
				UserProductData user_data = user_products.FindData(ref_bonus_premium.product_group_id);
				
				RefShopBoughtCondition.RefShopBoughtCondition_Record record_bought_cond = RefShopBoughtCondition.GetInstance().GetRefData(ref_bonus_premium.product_group_id);
				
				// The bonus has already been claimed up to its limit, so the button is grayed out
				// and disabled.
				if(user_data != null && user_data.product_play_count >= record_bought_cond.available_count)
				{
					board_btn_bonus_claim.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
					txt_btn_bonus_claim.SetColor(Color.gray);
					btn_bonus_claim.btn_enable = false;
				}
				else
				{
					board_btn_bonus_claim.SetShader(Shader.Find("DSCommon/UI/Basic"));
					txt_btn_bonus_claim.SetColor(Color.white);
					btn_bonus_claim.btn_enable = true;
				}
			}
		}
		
		private sealed class CompairBundleGroupData : IComparer<RefShopBundleProductGroup.RefShopBundleProductGroup_Record>
		{
			public int Compare(RefShopBundleProductGroup.RefShopBundleProductGroup_Record x, RefShopBundleProductGroup.RefShopBundleProductGroup_Record y)
			{
				// Orders groups by ascending seq.
				return x.seq.CompareTo(y.seq);
			}
		}
		
		public void RefreshProductList()
		{
			UpdatePackageInfo();
		}

		IEnumerator OnBtnClaimBonus(ButtonControl b)
		{
			// Nothing is sent until `UpdatePackageInfo` has loaded the bonus record.
			if(this.ref_bonus_premium == null) yield break;

			int category = this.ref_bonus_premium.category;
			int product_type = this.ref_bonus_premium.product_type;
			int product_ref_id = this.ref_bonus_premium.product_ref_id;
			
			JsonDic dic = new JsonDic();
			
			// The request fills `dic` with the response, and the code reads "result" and "_items"
			// from it after the yield.
			yield return GameData.instance.main_game.network_request.SendToPacket(GameDataClientPacket.PacketShopPurchaseReq(category, product_ref_id, dic));
			
			if(dic.GetString("result") == "ok")
			{
				RefShopPremium.RefShopPremium_Record premium_ref_data = RefShopPremium.GetInstance().GetRefData(product_ref_id);
				// Only records with `coin_type` 30 are logged as shop events, with a name made
				// from the resource and count; for example, a resource X with count 5 gives
				// "X(Count 5)".
				if(premium_ref_data != null && premium_ref_data.coin_type == 30)
				{
					string product_ref_name = string.Format("{0}(Count {1})", premium_ref_data.resource, premium_ref_data.count);
					GA_GarriNexEvent.WriteEvent_Shop_BuyCashItem(category, product_ref_name, premium_ref_data.price);
				}
				
				List<RefShopPackage.RefShopPackage_Record> ls_package = RefShopPackage.GetInstance().GetPackageProductList(product_ref_id);
				
				// Sorted so the rewards are added, and so shown, in package index order.
				ls_package.Sort(new GarriNex.MainUI.UI_CashShopItemPackage.Sort_By_Index());
				
				foreach(RefShopPackage.RefShopPackage_Record ls_record in ls_package)
				{
					switch(ls_record.product_type)
					{
						// Product types 10 and 20 grant gold and cash (diamonds, as the package
						// slots read them; the labels stood swapped), and type 0 grants an item.
						// Items unknown to RefItem and any other type are not added to the rewards
						// shown.
						case 10:
							UI_Popup_CommonReward.instance.AddReward(ItemCategory.Gold, (long)ls_record.count);
						break;
						case 20:
							UI_Popup_CommonReward.instance.AddReward(ItemCategory.Cash, (long)ls_record.count);
						break;
						case 0:
							if(RefItem.Get(ls_record.product_target_ref_id) != null)
							{
								// RefItem.Record is the item A.GameItem (a nested name takes no alias)
								A.GameItem item_info = new A.GameItem();
								item_info.SetData(ls_record.product_target_ref_id, ls_record.count);
								
								UI_Popup_CommonReward.instance.AddReward(item_info);
							}
						break;
					}
				}
				
				UI_Popup_CommonReward.instance.Show(UI_Popup_CommonReward.ShowType.MainUI, MultiLangTable.GetString("POPUP_BUNDLE_BONUS_PACKAGE_NAME"));
				
				// While the guardian box is open, a reward item of one of the listed item types
				// makes the guardian refresh, after the reward popup has closed.
				if(GarriNex.MainUI.UI_GuardianBoxV2.instance.gameObject.activeSelf)
				{
					bool bForceCombat = false;
					
					List<object> list = dic.GetArray("_items");
					if(null != list)
					{
						int refID = 0;
						
						foreach(JsonDic Element in list)
						{
							refID = Element.GetInt("ref_id");
							
							if(RefItem.Get(refID).item_type == 18 || RefItem.Get(refID).item_type == 20 || RefItem.Get(refID).item_type == 21 ||
								RefItem.Get(refID).item_type == 26 || RefItem.Get(refID).item_type == 27)
							{
								bForceCombat = true;
								break;
							}
						}
					}
					
					if(bForceCombat)
					{
						// Polls each frame (`yield return 0`) until the reward popup has been
						// closed, so the refresh runs after it.
						while(true)
						{
							if(UI_Popup_CommonReward.instance.gameObject.activeSelf)
							{
								yield return 0;
								continue;
							}
							
							break;
						}
						
						GarriNex.MainUI.UI_GuardianBoxV2.instance.guardian.Refresh(false);
					}
				}
				
				// The premium shop's product list and VIP rank are refreshed so they match the new
				// purchase.
				if(GarriNex.MainUI.UI_PremiumShop.instance.gameObject.activeSelf)
				{
					GarriNex.MainUI.UI_PremiumShop.instance.RefreshProductList();
					GarriNex.MainUI.UI_PremiumShop.instance.RefreshVipRank_n_Point();
				}
				
				// Rebuilt so the claim button now shows as already claimed.
				UpdatePackageInfo();
			}
			else
			{
				// 패킷 에러나면 에러팝업
				UI_Popup.Spawn_CommonSendReqError(dic.GetString("result"));
			}
		}
		
		public override void Update()
		{
			base.Update();
			
			Process_Input();
		}
		
		/// <summary>
		/// Package views are searched before the bonus package, and each slot is matched by
		/// comparing its board's BoxCollider with the hit collider; when nothing matches it returns
		/// null.
		/// </summary>
		GarriNex.MainUI.UI_CashShopPackageSlot FindSlot(Collider col)
		{
			foreach(GarriNex.MainUI.UI_CashShopItemPackage pkg in packages)
			{
				foreach(GarriNex.MainUI.UI_CashShopPackageSlot slot in pkg.package_slots)
				{
					if(slot.board.GetComponent<BoxCollider>().collider == col)
					{
						return slot;
					}
				}
			}
			
			foreach(GarriNex.MainUI.UI_CashShopPackageSlot slot in bonus_package.package_slots)
			{
				if(slot.board.GetComponent<BoxCollider>().collider == col)
				{
					return slot;
				}
			}
			
			return null;
		}
		
		void Process_Input()
		{
			TouchData tdata = InputModule.SingleTouchDown();
			if(tdata != null)
			{
				Collider col = InputModule.HitCollider(tdata.pos);
				
				// Every touch-down replaces the held slot, so a press outside all slots clears it.
				down_slot = FindSlot(col);
			}

			// The tooltip opens only once per hold, because after opening it is active and this
			// check then fails.
			if(down_slot != null && tooltip_root.gameObject.activeSelf == false)
			{
				if(down_slot.GetGameItem() != null)
				{
					// Slots holding a game item get a full item tooltip through the slot's
					// item-slot component, and other slots show their package description.
					GarriNex.MainUI.UI_ItemSlot item_slot = (down_slot as Component).GetComponent<GarriNex.MainUI.UI_ItemSlot>();
					item_slot.SetupOnlyGameData(down_slot.GetGameItem());
					tooltip_root.OpenTooltip(item_slot);
				}
				else
				{
					tooltip_root.OpenTooltip(down_slot.GetInPackageItemDesc());
				}
				
				tooltip_root.gameObject.SetActive(true);
				tooltip_root.transform.position = down_slot.transform.position;
				
				// A slot right of the parent's origin gets right alignment, and any other slot
				// gets left alignment.
				if(tooltip_root.transform.localPosition.x > 0)
				{
					tooltip_root.SetHAlign(FrameBoard.HAlign.Right, true);
				}
				else
				{
					tooltip_root.SetHAlign(FrameBoard.HAlign.Left, true);
				}
			}
			
			tdata = InputModule.SingleTouchUp();
			// Release closes the tooltip only when a slot was held, then clears the slot so the
			// next press starts over.
			if(tdata != null && down_slot != null)
			{
				tooltip_root.gameObject.SetActive(false);
				down_slot = null;
			}
		}
	}
}
