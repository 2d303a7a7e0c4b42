/*
 * Shows one daily attendance reward inside a popup. Reset sets the day label and hides the "get"
 * marker. Init stores a reward record, clears the optional badges, and then chooses the icon,
 * count and badges from reward_type. SetCheck later shows the "get" marker, and shows the count
 * only if Init has stored a record. OnFadeEnd deactivates the slot once a fade-out has finished.
 */
using UnityEngine;
using TelteLor.Scene;
using TelteLor.UI;
using GarriNex.SandBox;
using GuardianGradeInfo = A.Guardian;
using GameitemList = A.GameItem;

namespace GarriNex.MainUI
{
	public class UI_LoginEvent_Slot : PopupPanel
	{
		/// <summary>
		/// Reset and Init hide this marker, and SetCheck shows it.
		/// </summary>
		public Transform		part_get;
		public MeshSprite		reward_icon2;
		public FrameBoard		icon_base;
		public MeshSprite 		frame_overlap;

		/// <summary>
		/// Reset stores this value, and it is used only to fill text_day.
		/// </summary>
		int						day;
		public TextLabel		text_day;
		public NumberTextLabel	item_count;
		public NumberTextLabel	item_count2;
		public MeshSprite		icon_type;
		public MeshSprite		icon_star;

		/// <summary>
		/// Stays null until Init runs. SetCheck relies on that null to hide the count.
		/// </summary>
		RefDailyAttendanceReward.RefDailyAttendanceReward_Record login_reward = null;
		public RefDailyAttendanceReward.RefDailyAttendanceReward_Record LoginReward { get { return login_reward; } }
		/// <summary>
		/// Deactivates the slot only after a fade-out. After a fade-in it stays active.
		/// </summary>
		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);

			}
		}

		/// <summary>
		/// Clears the "get" marker before the label changes, so a reused slot does not still show a
		/// previous claim.
		/// </summary>
		public void Reset(int d)
		{
			part_get.gameObject.SetActive(false);

			day = d;
			text_day.SetText(day.ToString());
		}

		/// <summary>
		/// Turns off every badge first, so a slot reused for another reward keeps none from the
		/// last one. Each case then turns on only what it needs. The count is set from
		/// reward_param2 before the switch, and the guardian case hides it again.
		/// </summary>
		public void Init(RefDailyAttendanceReward.RefDailyAttendanceReward_Record reward)
		{
			part_get.gameObject.SetActive(false);

			login_reward = reward;
			item_count2.gameObject.SetActive(true);


			item_count2.SetValueNow(login_reward.reward_param2);

			icon_type.gameObject.SetActive(false);
			icon_star.gameObject.SetActive(false);
			frame_overlap.gameObject.SetActive(false);

			// A reward_type that matches no case leaves reward_icon2 with whatever texture it
			// already had.
			switch (login_reward.reward_type)
			{
				case RefDailyAttendanceReward.COM_REWARD_TYPE_GOLD:
					// Fixed reward types read UI_Message.instance.reward_tex by position, from
					// index 0 up to index 6 for the skill case, so that array needs at least seven
					// entries in this order.
					reward_icon2.SetTexture(UI_Message.instance.reward_tex[0]);
				break;
				case RefDailyAttendanceReward.COM_REWARD_TYPE_JEWEL:
					reward_icon2.SetTexture(UI_Message.instance.reward_tex[1]);
				break;
				case 30:
					reward_icon2.SetTexture(UI_Message.instance.reward_tex[2]);
				break;
				case RefDailyAttendanceReward.COM_REWARD_TYPE_REFILL_FAITH:
					reward_icon2.SetTexture(UI_Message.instance.reward_tex[3]);
				break;
				case 60:
					reward_icon2.SetTexture(UI_Message.instance.reward_tex[4]);
				break;
				case RefDailyAttendanceReward.COM_REWARD_TYPE_LIGHT_STONE:
					reward_icon2.SetTexture(UI_Message.instance.reward_tex[5]);
				break;
				case RefDailyAttendanceReward.COM_REWARD_TYPE_GUARDIAN:
					{
						// For guardian rewards, reward_param1 is the guardian id. The face texture
						// and the grade badges all come from that record.
						RefGuardian.RefGuardian_Record guardian = RefGuardian.GetGuardian(login_reward.reward_param1);
						reward_icon2.SetTexture(guardian.face_tex_path, AssetType.PACKAGE);

						icon_type.gameObject.SetActive(true);
						icon_type.SetTexture(GuardianGradeInfo.GetTexture_Type(guardian.packet_type), AssetType.PACKAGE);

						icon_star.gameObject.SetActive(true);
						icon_star.SetTexture(GuardianGradeInfo.GetTexture_Star(guardian.packet_star), AssetType.PACKAGE);
						item_count2.gameObject.SetActive(false);
					}
				break;
				case 50:
					{
						// Here reward_param1 is an item id and reward_param2 its amount.
						RefItem.RefItem_Record item = RefItem.GetItem(login_reward.reward_param1);
						item_count2.SetValueNow(login_reward.reward_param2);
						// The frame shows only when the item exists and its packet_type is 50. The
						// packet_type 50 branch below sets it on again.
						frame_overlap.gameObject.SetActive(item != null && item.packet_type == 50);
						// A missing item is only logged, and reward_icon2 keeps its previous
						// texture.
						if (item == null)
						{
							Debug.LogError("Load Reward Fail !! ( Day : "+login_reward.days_to_reward.ToString()+" ) Item Ref ID : (" + login_reward.reward_param1 + ")");
						}
						else
						{
							
							reward_icon2.SetTexture(item.image_path, AssetType.PACKAGE);

							// For these packet types the count label shows a star-range string
							// built from packet_info instead of an amount.
							if(item.packet_type == 18 || item.packet_type == 20 || item.packet_type == 21 || item.packet_type == 26 || item.packet_type == 27 || item.packet_type == 43)
							{
								item_count2.gameObject.SetActive(true);
								TextLabel txt=item_count2.GetComponent<TextLabel>();
								
								// Korean uses the key with the "2" suffix, and every other
								// language uses the plain key.
								if(MultiLangTable.GetCurLanguage() == MultiLangType.KOREAN)
								{
									txt.SetText(GameitemList.GetType(item.packet_info, "GUARDIAN_GRADE_INFO_STAR_RANGE2"));
									txt = item_count2.GetComponent<TextLabel>();
									txt.SetText(GameitemList.GetType(item.packet_info, "GUARDIAN_GRADE_INFO_STAR_RANGE2"));
								}
								else
								{
									txt.SetText(GameitemList.GetType(item.packet_info, "GUARDIAN_GRADE_INFO_STAR_RANGE"));
									txt = item_count2.GetComponent<TextLabel>();
									txt.SetText(GameitemList.GetType(item.packet_info, "GUARDIAN_GRADE_INFO_STAR_RANGE"));
								}
							}
							else if(item.packet_type == 31)
							{
								// Packet type 31 takes its type badge from option_1 and its star
								// badge from option_2.
								icon_type.gameObject.SetActive(true);
								icon_type.SetTexture(GuardianGradeInfo.GetTexture_Type(item.option_1), AssetType.PACKAGE);

								icon_star.gameObject.SetActive(true);
								icon_star.SetTexture(GuardianGradeInfo.GetTexture_Star(item.option_2), AssetType.PACKAGE);
							}
							else if (item.packet_type == 16 || item.packet_type == 30 || item.packet_type == 41)
							{
								// The type badge appears only when a texture path comes back for
								// option_1. Otherwise the badge stays hidden from the reset above.
								string oving_path = GuardianGradeInfo.GetTexture_Type(item.option_1);
								if (string.IsNullOrEmpty(oving_path) != true)
								{
									icon_type.gameObject.SetActive(true);
									icon_type.SetTexture(oving_path, AssetType.PACKAGE);
								}
							}
							else if(item.packet_type == 50)
							{
								// packet_value names a guardian. Its face replaces the item image,
								// and the frame overlay and grade badges are added.
								RefGuardian.RefGuardian_Record guardian = RefGuardian.GetGuardian(item.packet_value);
								frame_overlap.gameObject.SetActive(true);
								
								icon_type.gameObject.SetActive(true);
								icon_type.SetTexture(GuardianGradeInfo.GetTexture_Type(guardian.packet_type), AssetType.PACKAGE);

								reward_icon2.gameObject.SetActive(true);
								reward_icon2.SetTexture(guardian.face_tex_path, AssetType.PACKAGE);

								icon_star.gameObject.SetActive(true);
								icon_star.SetTexture(GuardianGradeInfo.GetTexture_Star(guardian.packet_star), AssetType.PACKAGE);
							}
						}					
					}
				break;
				case RefDailyAttendanceReward.COM_REWARD_TYPE_SKILL:
					reward_icon2.SetTexture(UI_Message.instance.reward_tex[6]);	// 스킬포인트
				break;
				case 100:
					// Types 100, 110 and 120 only rescale reward_icon2 and leave its texture
					// unchanged.
					Vector3 gold2 = new Vector3(0.3441963f, 0.3441963f, 0.3441963f);
					reward_icon2.transform.localScale = gold2;
					break;
				case 110:
					Vector3 jewel2 = new Vector3(0.3441963f, 0.3441963f, 0.3441963f);
					reward_icon2.transform.localScale = jewel2;
					break;
				case 120:
					Vector3 cash2 = new Vector3(0.3441963f, 0.3441963f, 0.3441963f);
					reward_icon2.transform.localScale = cash2;
					break;
			}
			
		}

		/// <summary>
		/// Called once the day counts as claimed. Without a stored record from Init the count stays
		/// hidden.
		/// </summary>
		public void SetCheck()
		{
			part_get.gameObject.SetActive(true);

			if(login_reward != null)
				item_count2.gameObject.SetActive(true);			
			else
				item_count2.gameObject.SetActive(false);
		}
	}
}
