/*
 * Shows one user message in a scrollable popup and picks one of three layouts from its category: a
 * plain notice, a present with a claimable reward, or a package sale offer with product slots and
 * a price. Show puts the player model and camera into the quest pose, stores the message and calls
 * Setup, which turns on the matching roots and fills them through SetupReward or SetupPackageData.
 * The panel then fades in, and OnFadeEnd(false) reveals the frames and starts the NPC image
 * coroutine. Update refreshes the remaining-time label once a second through next_update_time, and
 * runs ProcessInput for slot tooltips. Hide undoes the camera, HUD and input-layer changes that
 * Show made.
 */
using TelteLor;
using TelteLor.MiniJSON;
using TelteLor.Scene;
using TelteLor.UI;
using GarriNex.Popup;
using GarriNex.SandBox;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CharModel = GarriNex.PCModel;
using GuardianItem = A.Guardian;
using InvenItem = A.GameItem;
using TimeFormat = GarriNex.TimeSpanFormat;

namespace GarriNex.MainUI
{
	/// <summary>
	/// Inherits the scroll machinery; Setup fills the inherited clipper, scroll_root, items and
	/// smooth_scroll fields so the base class scrolls the chosen description.
	/// </summary>
	public class UI_ScrollMessage : ScrollBoardControl
	{
		/// <summary>
		/// Filled on first access of the instance property, and again by InitSingleton.
		/// </summary>
		private static UI_ScrollMessage _instance;

		// 보상 종류
		private const int REWARD_ENERGY = 10;
		/// <summary>
		/// SetupReward matches these codes against the message's param_1. Any param_1 above zero
		/// also turns on the countdown label, even for a code not listed here.
		/// </summary>
		private const int REWARD_AP = 20;
		private const int REWARD_SP = 30;
		private const int REWARD_EXP = 40;
		private const int REWARD_ITEM = 50;
		private const int REWARD_GOLD = 70;
		private const int REWARD_GUARDIAN = 90;
		private const int REWARD_RUBY = 100;
		private const int REWARD_DIAMOND = 130;

		// 아이템 분류
		private const int ITEM_CATEGORY_GRADED = 22;
		/// <summary>
		/// A guardian-part item is drawn with its guardian's artwork. A graded item gets star and
		/// element overlays from its own record.
		/// </summary>
		private const int ITEM_CATEGORY_GUARDIAN_PART = 50;

		// 패키지 상품 종류
		private const int PRODUCT_TYPE_ITEM = 0;
		/// <summary>
		/// SetupPackageData matches these against each package record's product_type. Any other
		/// type only gets SetProductType and no contents.
		/// </summary>
		private const int PRODUCT_TYPE_GOLD = 10;
		private const int PRODUCT_TYPE_DIAMOND = 20;
		private const int PRODUCT_TYPE_GUARDIAN = 70;
		private const int PRODUCT_TYPE_RUBY = 100;

		// 결제 재화 종류
		private const int COIN_TYPE_DIAMOND = 10;
		/// <summary>
		/// These pick the price icon in SetupPackageData. OnBtnGet checks them against the player's
		/// assets before the buy popup opens.
		/// </summary>
		private const int COIN_TYPE_GOLD = 30;
		private const int COIN_TYPE_RUBY = 70;

		// 버튼
		public TelteLor.UI.ButtonControl btn_close;
		/// <summary>
		/// InitSingleton wires these by method name: get and buy both go to OnBtnGet, and close and
		/// confirm both go to OnBtnClose.
		/// </summary>
		public TelteLor.UI.ButtonControl btn_get;
		public TelteLor.UI.ButtonControl btn_delete;
		public TelteLor.UI.ButtonControl btn_confirm;
		public TelteLor.UI.ButtonControl btn_buy;

		// 테두리
		public TelteLor.UI.FrameBoard frame_get;
		/// <summary>
		/// Each frame switches between the Basic and Grayscale shaders to show whether its button
		/// is active.
		/// </summary>
		public TelteLor.UI.FrameBoard frame_buy;
		public TelteLor.UI.FrameBoard frame_delete;

		// 버튼 라벨
		public MeshSprite icon_check;
		/// <summary>
		/// icon_check and txt_sold_out only appear when read_state is 2, for presents and sales in
		/// turn.
		/// </summary>
		public TextLabel txt_sold_out;
		public TextLabel txt_get;
		public TextLabel txt_delete;

		// 프레임 인스턴스
		public TelteLor.UI.FrameBoard frame_msg; // Root
		/// <summary>
		/// Show and Hide turn these off at once; only OnFadeEnd turns them back on, after the
		/// fade-in ends.
		/// </summary>
		public TelteLor.UI.FrameBoard frame_base_1;	// ROOT\BASE_1
		public TelteLor.UI.FrameBoard frame_base_2; // ROOT\BASE_2

		// 공통 라벨
		public TelteLor.UI.TextLabel top_title;
		public TelteLor.UI.TextLabel top_sub_title;
		public TelteLor.UI.TextLabel msg_title;

		// 메시지 종류별 루트 인스턴스
		public Transform root_msg_1;
		/// <summary>
		/// Setup turns all four roots off first and then enables only the ones the category needs.
		/// </summary>
		public Transform root_msg_2;
		public Transform root_reward;
		public Transform root_call_sales;

		// 보상/실행 정보
		public MeshSprite reward_icon;
		/// <summary>
		/// SetupReward hides every overlay except the base icon, then shows only the ones the
		/// reward kind uses.
		/// </summary>
		public MeshSprite reward_icon_frame;
		public MeshSprite reward_icon_type;
		public MeshSprite reward_icon_star;
		public MeshSprite reward_icon_class;
		public TelteLor.UI.TextLabel reward_icon_level;
		public TextLabel reward_item_count;
		public TextLabel reward_remain_time;

		// CallOnSales 관련 라벨
		public TelteLor.UI.TextLabel sell_time;
		public TelteLor.UI.MeshSprite ms_coin_type;
		public TelteLor.UI.TextLabel txt_price;

		// 슬롯 리스트
		public Transform pivot_slot;
		/// <summary>
		/// Indexed by the number of filled slots minus one to set pivot_slot's x. For example,
		/// three products use ref_slot_pos[2], so it needs an entry for each slot count that can be
		/// reached.
		/// </summary>
		public float[] ref_slot_pos;
		/// <summary>
		/// Fixed set of slots; package records past this array's length are not shown.
		/// </summary>
		public UI_CashShopPackageSlot[] product_slot;

		// 이펙트
		public UI_MoveToObj.MovetoParam move_param_reward;

		// 툴팁 루트
		public UI_TooltipRoot tooltip_root;

		// 팝업 Npc
		public TelteLor.UI.PopupPanel popup_panel;
		/// <summary>
		/// PopupNpc resets this fader to faded-out before fading in, so the NPC picture always
		/// starts invisible.
		/// </summary>
		public TelteLor.UI.AlphaFader npc_image_popup;
		public TelteLor.UI.MeshSprite npc_image;

		// 메시지 본문
		public UI_ScrollMessage_Desc msg_only_desc;
		/// <summary>
		/// Used by both PresentItem and CallOnSales; only UserMessage uses msg_only_desc.
		/// </summary>
		public UI_ScrollMessage_Desc msg_present_desc;

		/// <summary>
		/// Set by Show and read by Setup, Update, PopupNpc and the button handlers. OnBtnDelete
		/// reads it without a null check.
		/// </summary>
		private UserMessageInfo user_new_message = null;
		/// <summary>
		/// Time.time at which the countdown label is next refreshed; 0 means no countdown is
		/// running. SetupReward and SetupPackageData set it to now plus one second.
		/// </summary>
		private float next_update_time = 0.0f;
		/// <summary>
		/// CallOnSales 전용 변수
		/// </summary>
		/// 
		private UI_CashShopPackageSlot down_slot = null;

		/// <summary>
		/// On first access, loads the prefab from Resources, attaches it to the camera and runs
		/// InitSingleton, which leaves it inactive. If the prefab has no UI_ScrollMessage, null is
		/// returned and the next access instantiates again.
		/// </summary>
		public static UI_ScrollMessage instance
		{
			get
			{
				if ((Object)UI_ScrollMessage._instance == (Object)null)
				{
					GameObject gameObject = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_ScrollMessage", typeof(GameObject)));
					gameObject.name = "UI_ScrollMessage";
					UI_ScrollMessage._instance = gameObject.GetComponent<UI_ScrollMessage>();

					if ((Object)UI_ScrollMessage._instance != (Object)null)
					{
						MainUI_AttachData.AttachToCamera(UI_ScrollMessage._instance);
						UI_ScrollMessage._instance.InitSingleton();
					}
				}
				return UI_ScrollMessage._instance;
			}
		}
		/// <summary>
		/// The callbacks are bound by method-name strings, so renaming OnBtnClose, OnBtnGet or
		/// OnBtnDelete breaks the buttons with no compile error.
		/// </summary>
		private void InitSingleton()
		{
			UI_ScrollMessage._instance = this;
			base.gameObject.SetActive(false);
			this.btn_close.SetCallback(this.gameObject, "OnBtnClose");
			this.btn_confirm.SetCallback(this.gameObject, "OnBtnClose");
			this.btn_get.SetCallback(this.gameObject, "OnBtnGet");
			this.btn_buy.SetCallback(this.gameObject, "OnBtnGet");
			this.btn_delete.SetCallback(this.gameObject, "OnBtnDelete");
		}

		/// <summary>
		/// The frames are hidden here and only shown after the fade-in. The message must be stored
		/// before Setup reads it. LayerUp here pairs with LayerDown in Hide, so every Show needs a
		/// matching Hide.
		/// </summary>
		public void Show( UserMessageInfo msg_info )
		{
			this.npc_image.gameObject.SetActive(false);

			this.frame_msg.gameObject.SetActive(false);
			this.frame_base_1.gameObject.SetActive(false);
			this.frame_base_2.gameObject.SetActive(false);

			BgManager.HideMainHud();

			// 카메라와 캐릭터 포즈 지정
			CharModel player = MainControl.instance.GetCharModel();
			// The camera follows the model's "Camera01" and "Camera01.Target" children, so the
			// model must contain both transforms.
			player.Start_Quest();

			Transform act_camera = player.FindChild( "Camera01" );
			Transform act_target = player.FindChild("Camera01.Target");
			BgManager.instance.main_camera.SetFollowActionTarget(act_camera, act_target);
			BgManager.instance.Start_Quest();

			this.user_new_message = msg_info;

			// Resets the inherited scroll target so a reopened popup starts at scroll_start, not
			// at the last position.
			smooth_scroll_target = scroll_start;

			this.Setup();

			this.gameObject.SetActive(true);

			this.popup_panel.FadeIn();

			InputModule.LayerUp();
			BaseControl.SetInputLayer(this.transform, InputModule.layer);
		}

		/// <summary>
		/// Rebuilds the scroll item list on every call; Show calls it, and OnBtnGet calls it again
		/// after a successful claim. With a null message, all roots stay hidden and items becomes
		/// an empty array.
		/// </summary>
		public void Setup()
		{
			List<ScrollBoardItem> scroll_item = new List<ScrollBoardItem>();

			this.root_reward.gameObject.SetActive(false);
			this.root_call_sales.gameObject.SetActive(false);
			this.root_msg_1.gameObject.SetActive(false);
			this.root_msg_2.gameObject.SetActive(false);

			if (this.user_new_message != null)
			{

				this.msg_title.SetText(this.user_new_message.title);

				switch (this.user_new_message.message_category)
				{
					case UserMessageDB.MessageRecord.Category.UserMessage:
						this.top_title.SetText(MultiLangTable.GetString("LONG_MESSAGE_NOTICE_TITLE"));
						this.top_sub_title.SetText(MultiLangTable.GetString("LONG_MESSAGE_NOTICE_TITLE_DESC"));
						this.root_msg_1.gameObject.SetActive(true);
						// The description supplies both the clipping area and the scroll root, and
						// its transform is reparented under that root so the base class moves it.
						clipper = this.msg_only_desc.parent_clipper;
						this.msg_only_desc.Setup(this.user_new_message.text);
						scroll_root = this.msg_only_desc.scroll_root;

						ChildAttachData.AttachToParent(scroll_root, this.msg_only_desc.transform);
						scroll_item.Add(this.msg_only_desc);

						// Delete is always available for a plain notice; for a present,
						// SetupReward decides it from read_state.
						this.frame_delete.SetShader(Shader.Find("DSCommon/UI/Basic"));
						this.txt_delete.SetColor(Color.white);
						this.btn_delete.enabled = true;

						break;

					case UserMessageDB.MessageRecord.Category.PresentItem:
						this.top_title.SetText(MultiLangTable.GetString("LONG_MESSAGE_NOTICE_TITLE"));
						this.top_sub_title.SetText(MultiLangTable.GetString("LONG_MESSAGE_NOTICE_TITLE_DESC"));
						this.root_msg_2.gameObject.SetActive(true);
						this.root_reward.gameObject.SetActive(true);
						this.SetupReward();

						clipper = this.msg_present_desc.parent_clipper;
						this.msg_present_desc.Setup( this.user_new_message.text );
						scroll_root = this.msg_present_desc.scroll_root;

						ChildAttachData.AttachToParent(scroll_root, this.msg_present_desc.transform);
						scroll_item.Add(this.msg_present_desc);
						break;

					case UserMessageDB.MessageRecord.Category.CallOnSales:
						this.top_title.SetText(MultiLangTable.GetString("LONG_MESSAGE_CALL_SALE_TITLE"));
						this.top_sub_title.SetText(MultiLangTable.GetString("LONG_MESSAGE_CALL_SALE_TITLE_DESC"));
						this.root_call_sales.gameObject.SetActive(true);
						this.root_msg_2.gameObject.SetActive(true);

						clipper = this.msg_present_desc.parent_clipper;
						this.msg_present_desc.Setup(this.user_new_message.text);
						scroll_root = this.msg_present_desc.scroll_root;

						ChildAttachData.AttachToParent(scroll_root, this.msg_present_desc.transform);
						scroll_item.Add(this.msg_present_desc);

						// For a sale, param_2 is the package id. OnBtnGet uses the same id to look
						// up the price record.
						this.SetupPackageData(this.user_new_message.param_2);

						this.frame_delete.SetShader(Shader.Find("DSCommon/UI/Basic"));
						this.btn_delete.enabled = true;
						break;
				}
			}

			// PostBuildItemList works on the new items array; smooth scrolling is turned on only
			// if the base class then reports the content as scrollable.
			items = scroll_item.ToArray();
			this.PostBuildItemList();

			if (this.scroll_enable == true)
			{
				smooth_scroll = true;
			}


		}

		/// <summary>
		/// Uses param_1 as the reward kind, param_2 as a reference id for guardians and items, and
		/// param_3 as the count shown.
		/// </summary>
		private void SetupReward()
		{
			this.reward_icon_frame.gameObject.SetActive(false);
			this.reward_icon_star.gameObject.SetActive(false);
			this.reward_icon_type.gameObject.SetActive(false);
			this.reward_icon_class.gameObject.SetActive(false);
			this.reward_icon_level.gameObject.SetActive(false);

			if (this.user_new_message.param_1 > 0)
			{
				this.reward_remain_time.gameObject.SetActive(true);
				System.DateTime end_predict_date = this.user_new_message.long_predict_time;
				// Remaining time is the message's end time minus server time. For example, an end
				// at 12:00:00 with server time 11:58:30 gives 1m30s, which GetRemainTimeText
				// formats.
				System.TimeSpan ts = end_predict_date - UserSession.instance.server_time;
				this.reward_remain_time.SetText(TimeFormat.GetRemainTimeText(ts));
				next_update_time = Time.time + 1.0f;
			}
			switch (this.user_new_message.param_1)
			{
				case REWARD_DIAMOND:
					// The reward_tex slots used here are 0 energy, 1 AP, 2 SP, 3 EXP, 5 gold, 6
					// diamond and 7 ruby.
					this.reward_icon.SetTexture(UI_Message.instance.reward_tex[6]);
					this.reward_item_count.SetText(this.user_new_message.param_3.ToString());
					break;
				case REWARD_RUBY:
					this.reward_icon.SetTexture(UI_Message.instance.reward_tex[7]);
					this.reward_item_count.SetText(this.user_new_message.param_3.ToString());
					break;
				case REWARD_GUARDIAN:
					{
						// param_2 is the guardian reference id; the icon, class, star and element
						// overlays all come from this record.
						RefGuardian.RefGuardian_Record guardian_record = RefGuardian.GetGuardian(this.user_new_message.param_2);

						this.reward_icon.SetTexture((string)(guardian_record.icon_asset), AssetType.UI);

						this.reward_icon_class.gameObject.SetActive(true);
						this.reward_icon_class.SetTexture(GuardianItem.GetClassIcon((int)guardian_record.class_type), AssetType.UI);

						this.reward_icon_star.gameObject.SetActive(true);
						this.reward_icon_star.SetTexture(GuardianItem.GetStarIcon((int)guardian_record.star_step), AssetType.UI);

						this.reward_icon_type.gameObject.SetActive(true);
						this.reward_icon_type.SetTexture(GuardianItem.GetTypeIcon((int)guardian_record.element_type), AssetType.UI);

						this.reward_icon_level.gameObject.SetActive(true);

						// text_2 is split on ':' and read as key and value. For example,
						// "guardian_level:5" shows level 5; an empty string or any other key shows
						// level 1.
						if (this.user_new_message.text_2.Length > 0)
						{
							string[] str_param = this.user_new_message.text_2.Split(':');

							if (str_param[0] == "guardian_level")
							{
								this.reward_icon_level.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", str_param[1] ));
							}
							else
							{
								this.reward_icon_level.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", "1"));
							}
						}
						else
						{
							this.reward_icon_level.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", "1"));
						}

						// No count is shown for a guardian reward.
						this.reward_item_count.SetText(string.Empty);
					}
					break;
				case REWARD_GOLD:
					this.reward_icon.SetTexture(UI_Message.instance.reward_tex[5]);
					this.reward_item_count.SetText(this.user_new_message.param_3.ToString());
					break;
				case REWARD_ITEM:
					{
						// If the item id is unknown, the icon is left as it was, but the count
						// below is still written.
						RefItem.RefItem_Record item_record = RefItem.GetItem(this.user_new_message.param_2);

						if (item_record != null)
						{
							int enchant_type = 0;
							int step_index = 0;

							switch (item_record.category)
							{
								// The return here leaves SetupReward entirely, so the read_state
								// button setup at the end is skipped for guardian parts.
								case ITEM_CATEGORY_GUARDIAN_PART:
									{
										RefGuardian.RefGuardian_Record guardian_record = RefGuardian.GetGuardian(item_record.guardian_ref_id);

										if (guardian_record != null)
										{
											this.reward_icon.SetTexture((string)(guardian_record.icon_asset), AssetType.UI);
											this.reward_icon_frame.gameObject.SetActive(true);

											this.reward_icon_type.gameObject.SetActive(true);
											this.reward_icon_type.SetTexture(GuardianItem.GetTypeIcon((int)guardian_record.element_type), AssetType.UI);

											this.reward_icon_star.gameObject.SetActive(true);
											this.reward_icon_star.SetTexture(GuardianItem.GetStarIcon((int)guardian_record.star_step), AssetType.UI);

											this.reward_item_count.SetText(this.user_new_message.param_3.ToString());
										}
									}
									return;

								// Only graded items fill enchant_type and step_index. Other
								// categories keep both at 0 and show just the base icon.
								case ITEM_CATEGORY_GRADED:
									{
										enchant_type = item_record.enchant_type;
										step_index = item_record.star_step;
									}
									break;
							}

							this.reward_icon.SetTexture(item_record.icon_asset, AssetType.UI);

							if (step_index != 0)
							{
								this.reward_icon_star.gameObject.SetActive(true);
								this.reward_icon_star.SetTexture(GuardianItem.GetStarIcon(step_index), AssetType.UI);
							}

							if (enchant_type != 0)
							{
								this.reward_icon_type.gameObject.SetActive(true);
								this.reward_icon_type.SetTexture(GuardianItem.GetTypeIcon(enchant_type), AssetType.UI);
							}
						}

						this.reward_item_count.SetText(this.user_new_message.param_3.ToString());

						break;
					}
				case REWARD_EXP:
					this.reward_icon.SetTexture(UI_Message.instance.reward_tex[3]);
					this.reward_item_count.SetText(this.user_new_message.param_3.ToString());
					break;
				case REWARD_SP:
					this.reward_icon.SetTexture(UI_Message.instance.reward_tex[2]);
					this.reward_item_count.SetText(this.user_new_message.param_3.ToString());
					break;
				case REWARD_AP:
					this.reward_icon.SetTexture(UI_Message.instance.reward_tex[1]);
					this.reward_item_count.SetText(this.user_new_message.param_3.ToString());
					break;
				case REWARD_ENERGY:
					this.reward_icon.SetTexture(UI_Message.instance.reward_tex[0]);
					this.reward_item_count.SetText(this.user_new_message.param_3.ToString());
					break;
			}

			// Only read_state 2 greys out Get and enables Delete. Any other value does the
			// opposite, although OnBtnGet acts only when the value is 0.
			if (this.user_new_message.read_state == 2)
			{
				this.icon_check.gameObject.SetActive(true);

				this.btn_get.enabled = false;
				this.frame_get.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
				this.txt_get.SetColor(Color.gray);

				this.frame_delete.SetShader(Shader.Find("DSCommon/UI/Basic"));
				this.btn_delete.enabled = true;
				this.txt_delete.SetColor(Color.white);
			}
			else
			{
				this.icon_check.gameObject.SetActive(false);

				this.btn_get.enabled = true;
				this.frame_get.SetShader(Shader.Find("DSCommon/UI/Basic"));
				this.txt_get.SetColor(Color.white);

				this.frame_delete.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
				this.btn_delete.enabled = false;
				this.txt_delete.SetColor(Color.gray);
			}
		}

		/// <summary>
		/// Hides every slot, sorts the package's products with Sort_By_Index and fills slots in
		/// that order. Price, coin icon, countdown and the buy button come after.
		/// </summary>
		public void SetupPackageData( int package_id )
		{
			foreach( UI_CashShopPackageSlot each_slot in this.product_slot )
			{
				each_slot.gameObject.SetActive(false);
			}

			List<RefShopPackage.RefShopPackage_Record> package_record_list = RefShopPackage.GetInstance().GetPackageProductList(package_id);
			package_record_list.Sort(new UI_CashShopItemPackage.Sort_By_Index());

			// Counts filled slots. It goes up even when a product's guardian or item lookup fails,
			// leaving that slot active but not set up.
			byte index = 0;

			foreach (RefShopPackage.RefShopPackage_Record record in package_record_list)
			{
				if (this.product_slot.Length > index)
				{
					UI_CashShopPackageSlot slot = this.product_slot[index];
					slot.gameObject.SetActive(true);

					slot.SetProductType(record.product_type);

					switch (record.product_type)
					{
						case PRODUCT_TYPE_GUARDIAN:
							{
								RefGuardian.RefGuardian_Record guardian_record = RefGuardian.GetGuardian(record.product_target_ref_id);

								if (guardian_record != null)
								{
									GuardianItem guardian_part = new GuardianItem();

									guardian_part.SetupGuardian(record.product_target_ref_id, 1, 0);

									slot.Setup(guardian_part);
								}
							}
							break;
						case PRODUCT_TYPE_GOLD:
						case PRODUCT_TYPE_DIAMOND:
						case PRODUCT_TYPE_RUBY:
							// Currency products are drawn by hand. The count uses "N0" grouping,
							// so 12000 becomes "12,000" in cultures that use commas.
							slot.board.SetTexture(InvenItem.GetBoardTexture(1), AssetType.UI);

							slot.txt_enchant.gameObject.SetActive(false);
							slot.single_star.gameObject.SetActive(false);
							slot.type_icon.gameObject.SetActive(false);
							slot.txt_level.gameObject.SetActive(false);

							slot.item_count.gameObject.SetActive(true);
							slot.item_count.SetText(record.count.ToString("N0"));

							slot.icon.gameObject.SetActive(true);

							// Gold and diamond use text_cash[0] and [1]; ruby uses the message
							// reward texture, not text_cash[2].
							if (record.product_type == PRODUCT_TYPE_GOLD)
								slot.icon.SetTexture(UI_PremiumShop.instance.text_cash[0]);
							else if (record.product_type == PRODUCT_TYPE_DIAMOND)
								slot.icon.SetTexture(UI_PremiumShop.instance.text_cash[1]);
							else if (record.product_type == PRODUCT_TYPE_RUBY)
								slot.icon.SetTexture(UI_Message.instance.reward_tex[7]);

							break;
						case PRODUCT_TYPE_ITEM:
							if (RefItem.GetItem(record.product_target_ref_id) != null)
							{
								InvenItem record_item = new InvenItem();
								record_item.Setup(record.product_target_ref_id, record.count);
								slot.Setup(record_item);
							}
							break;
					}
					++index;
				}
			}

			// With no products the pivot keeps its previous position.
			if (index > 0)
			{
				this.pivot_slot.transform.localPosition = new Vector3(ref_slot_pos[index - 1], this.pivot_slot.transform.localPosition.y, this.pivot_slot.transform.localPosition.z);
			}

			// The price comes from the premium record with the same id. If it is missing, the
			// price text and coin icon keep their previous values.
			RefShopPremium.RefShopPremium_Record premium_record = RefShopPremium.GetInstance().GetRefData( package_id );

			if( premium_record != null )
			{
				this.txt_price.SetText( premium_record.price.ToString("N0") );

				switch(premium_record.coin_type)
				{
					case COIN_TYPE_RUBY:
						this.ms_coin_type.SetTexture(UI_PremiumShop.instance.text_cash[2]);
						break;
					case COIN_TYPE_GOLD:
						this.ms_coin_type.SetTexture(UI_PremiumShop.instance.text_cash[0]);
						break;
					case COIN_TYPE_DIAMOND:
						this.ms_coin_type.SetTexture(UI_PremiumShop.instance.text_cash[1]);
						break;
				}
			}

			// A sale always starts the countdown; unlike presents, it does not depend on param_1.
			this.sell_time.gameObject.SetActive(true);
			System.DateTime end_predict_date = this.user_new_message.long_predict_time;
			System.TimeSpan ts = end_predict_date - UserSession.instance.server_time;
			this.sell_time.SetText(TimeFormat.GetRemainTimeText(ts));
			next_update_time = Time.time + 1.0f;

			// read_state 2 shows the sold-out label and greys out Buy; any other value shows the
			// price and coin.
			if (this.user_new_message.read_state == 2)
			{
				this.txt_sold_out.gameObject.SetActive(true);
				this.txt_price.gameObject.SetActive(false);
				this.ms_coin_type.gameObject.SetActive(false);

				this.btn_buy.enabled = false;
				this.frame_buy.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
			}
			else
			{
				this.txt_sold_out.gameObject.SetActive(false);
				this.txt_price.gameObject.SetActive(true);
				this.ms_coin_type.gameObject.SetActive(true);

				this.btn_buy.enabled = true;
				this.frame_buy.SetShader(Shader.Find("DSCommon/UI/Basic"));
			}
		}

		/// <summary>
		/// Each frame runs the base scrolling first, then the countdown, then slot touch handling.
		/// </summary>
		public override void Update()
		{
			base.Update();

			if (this.user_new_message != null)
			{
				if (this.next_update_time != 0f)
				{
					// Checks at most once per second. When time has run out, both labels are
					// cleared and next_update_time returns to 0, which stops the checks until a
					// setup restarts them.
					if (this.next_update_time < Time.time)
					{
						System.DateTime end_predict_date = this.user_new_message.long_predict_time;
						System.TimeSpan ts = end_predict_date - UserSession.instance.server_time;

						if (ts.TotalSeconds > 0d)
						{
							next_update_time = Time.time + 1.0f;

							switch (this.user_new_message.message_category)
							{
								case UserMessageDB.MessageRecord.Category.PresentItem:
									this.reward_remain_time.SetText(TimeFormat.GetRemainTimeText(ts));
									break;

								case UserMessageDB.MessageRecord.Category.CallOnSales:
									this.sell_time.SetText(TimeFormat.GetRemainTimeText(ts));
									break;
							}
						}
						else
						{
							next_update_time = 0f;
							this.sell_time.SetText(string.Empty);
							this.reward_remain_time.SetText(string.Empty);
						}
					}
				}
			}

			this.ProcessInput();

		}

		/// <summary>
		/// Reverses Show: lowers the input layer, restores the HUD, ends quest mode only if the
		/// background is still in the Quest step, and returns the model to standing. The frames
		/// hide at once and the panel fades out.
		/// </summary>
		public void Hide( bool show_msg_ui )
		{
			this.frame_msg.gameObject.SetActive(false);
			this.frame_base_1.gameObject.SetActive(false);
			this.frame_base_2.gameObject.SetActive(false);

			InputModule.LayerDown();

			// With no character model, the HUD, background and pose are left as they are.
			if (MainControl.instance.GetCharModel() != null)
			{
				BgManager.ShowMainHud();

				if (BgManager.instance.GetStep() == BgManager.Step.Quest)
				{
					BgManager.instance.End_Quest();
				}

				MainControl.instance.GetCharModel().Start_Stand();
			}

			this.popup_panel.FadeOut();

			// The close and confirm buttons pass true, so the message list reopens.
			if( show_msg_ui == true )
			{
				UI_Message.instance.Show();
			}

		}

		/// <summary>
		/// false means the fade-in finished, so the frames appear and the NPC pops up. true means
		/// the fade-out finished, so the object is deactivated.
		/// </summary>
		public void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
				this.gameObject.SetActive(false);
			else
			{
				this.frame_msg.gameObject.SetActive(true);
				this.frame_base_1.gameObject.SetActive(true);
				this.frame_base_2.gameObject.SetActive(true);

				StartCoroutine(PopupNpc());
			}
		}

		/// <summary>
		/// npc_11 is the default texture and npc_15 is used for sales. The texture loads through
		/// AssetManager into load_result, then waits 0.1 s before showing the image.
		/// </summary>
		public IEnumerator PopupNpc()
		{
			string texture_name = "npc_11";

			if( this.user_new_message != null )
			{
				switch( this.user_new_message.message_category )
				{
					case UserMessageDB.MessageRecord.Category.CallOnSales:
						texture_name = "npc_15";
						break;
				}
			}

			AssetLoadResult load_result = new AssetLoadResult();

			yield return AssetManager.Load(texture_name, typeof(Texture), AssetType.UI, load_result);

			Texture tex = (Texture)load_result.obj_result;

			yield return new WaitForSeconds(0.1f);

			this.npc_image.SetTexture(tex);
			this.npc_image.gameObject.SetActive(true);
			this.npc_image_popup.SetFadeOut();
			this.npc_image_popup.FadeIn();
		}

		/// <summary>
		/// Runs as a coroutine so it can wait on the server request. It only acts when read_state
		/// is 0.
		/// </summary>
		IEnumerator OnBtnGet(ButtonControl b)
		{
			if (this.user_new_message != null)
			{
				if (this.user_new_message.read_state == 0)	// 유효한 상태일때만 작동
				{
					switch( this.user_new_message.message_category )
					{
						case UserMessageDB.MessageRecord.Category.PresentItem:
							{
								JsonDic ret = new JsonDic();
								// Waits for the open request. The result string "ok" starts the
								// reward flight; any other value is shown as-is in a common alert.
								yield return UserSession.instance.RequestMessageOpen(this.user_new_message.message_id, ret);

								if (ret.GetString("result") == "ok")
								{
									move_param_reward.obj_base = reward_icon;
									move_param_reward.destroy_delay_time = 0.5f;
									move_param_reward.callback_name = "Unlock";
									// The flying icon renders one queue below the inventory board
									// and calls "Unlock" on the inventory image object when it
									// arrives.
									move_param_reward.apply_render_queue = UI_Inven_Image.instance.board.render_queue_offset - 1;
									move_param_reward.dest_tr = UI_Inven_Image.instance.target;
									move_param_reward.callback_obj = UI_Inven_Image.instance.gameObject;
									move_param_reward.destroy_delay_time = 0f;

									UI_MoveToObj moveto_fader = move_param_reward.CreateMoveFader();

									if (moveto_fader != null)
									{
										if (MainControl.instance != null)
										{
											UI_Inven_Image.instance.Show();
										}

										moveto_fader.StartMove();
									}
									else
									{
										// Used when no move fader could be created.
										move_param_reward.CreateFailForceCallback();
									}

									// Setup runs again with the same message object so the popup
									// redraws after the claim.
									this.Setup();
								}
								else
								{
									Popup.UI_Popup.Spawn_CommonAlert(ret.GetString("result"));
								}
							}
							break;

						case UserMessageDB.MessageRecord.Category.CallOnSales:
							{
								// The break in either shortage branch leaves the switch, so no buy
								// popup opens when funds are short.
								RefShopPremium.RefShopPremium_Record record = RefShopPremium.GetInstance().GetRefData(this.user_new_message.param_2);

								if( record.coin_type == COIN_TYPE_RUBY )
								{
									// Only COIN_TYPE_RUBY and COIN_TYPE_GOLD prices are checked
									// against the player's assets here; any other coin type goes
									// straight to the purchase popup.
									if( UserSession.instance.GetUserAsset().ruby < record.price )
									{
										Popup.UI_Popup.Spawn_NotEnoughMoney( MultiLangTable.GetString("POPUP_RUBY_SHORT_SHOP_DESCRIPTION"), UI_PremiumShop.Category_Type.Ruby );
										break;
									}
								}
								else if( record.coin_type == COIN_TYPE_GOLD )
								{
									if( UserSession.instance.GetUserAsset().gold < record.price )
									{
										Popup.UI_Popup.Spawn_NotEnoughMoney(MultiLangTable.GetString("POPUP_GOLD_SHORT_SHOP_DESCRIPTION"), UI_PremiumShop.Category_Type.Gold );
										break;
									}
								}	

								// Passes the message id and the package id; the buy popup does the
								// purchase.
								UI_Popup_BuyItem.Spawn_BuyCallSales( this.user_new_message.message_id, this.user_new_message.param_2 );
							}
							break;
					}
				}
			}

			yield break;
		}


		/// <summary>
		/// Presents and notices are deleted under their own category. A sale is deleted as a
		/// UserMessage once read_state is 2, and as CallOnSales otherwise.
		/// </summary>
		void OnBtnDelete(ButtonControl b)
		{
			if( this.user_new_message.message_category == UserMessageDB.MessageRecord.Category.UserMessage ||
				this.user_new_message.message_category == UserMessageDB.MessageRecord.Category.PresentItem )
			{
				Popup.UI_Popup.Spawn_DeleteMessage(this.user_new_message.message_id, this.user_new_message.message_category);
			}
			else if( this.user_new_message.message_category == UserMessageDB.MessageRecord.Category.CallOnSales )
			{
				if (this.user_new_message.read_state == 2)
				{
					Popup.UI_Popup.Spawn_DeleteMessage(this.user_new_message.message_id, UserMessageDB.MessageRecord.Category.UserMessage);
				}
				else
				{
					Popup.UI_Popup.Spawn_DeleteMessage(this.user_new_message.message_id, UserMessageDB.MessageRecord.Category.CallOnSales);
				}
			}
		}

		void OnBtnClose(ButtonControl b)
		{ 
			this.Hide(true);
		}

		//============================================================
		// 슬롯 처리
		//============================================================
		private UI_CashShopPackageSlot FindSlot(Collider col)
		{
			// Compares each slot's board BoxCollider with the hit collider. A null or unmatched
			// collider gives null, which ends any current press.
			foreach (var slot in product_slot)
			{
				if ((slot.board.GetComponent<BoxCollider>()).collider == col)
				{
					return slot;
				}
			}

			return null;
		}

		/// <summary>
		/// A touch down picks the slot under the finger. While that slot is held and no tooltip is
		/// open, a tooltip opens at the slot. Touch up closes it and clears down_slot.
		/// </summary>
		private void ProcessInput()
		{
			TouchData touch = InputModule.SingleTouchDown();

			if (touch != null)
			{
				Collider col = InputModule.HitCollider(touch.pos);
				this.down_slot = this.FindSlot(col);
			}

			if (this.down_slot != null && !this.tooltip_root.gameObject.activeSelf)
			{
				// A slot holding a game item copies it into the UI_ItemSlot on the same object for
				// the tooltip. Currency slots use the package description text instead.
				if (this.down_slot.GetGameItem() != null)
				{
					UI_ItemSlot copy_slot = this.down_slot.GetComponent<UI_ItemSlot>();
					copy_slot.SetupOnlyGameData(this.down_slot.GetGameItem());

					this.tooltip_root.OpenTooltip(copy_slot);
				}
				else
				{
					this.tooltip_root.OpenTooltip(this.down_slot.GetInPackageItemDesc());
				}

				this.tooltip_root.gameObject.SetActive(true);
				this.tooltip_root.transform.position = this.down_slot.transform.position;
			}

			touch = InputModule.SingleTouchUp();

			if (touch != null)
			{
				if (this.down_slot != null)
				{
					if (this.tooltip_root.gameObject.activeSelf)
					{
						this.tooltip_root.gameObject.SetActive(false);
					}

					this.down_slot = null;
				}
			}			
		}

	}
}
