/*
 * Shows the description panel for a selected active skill: name, level, cool-turn text and a
 * multi-line description, plus add-point and register buttons whose state and shader follow the
 * character's picked and remaining skill points. Setup stores the skill, sets the button states
 * once, clears the cached revision ids and calls RefreshData. Update then calls RefreshData every
 * frame, but it redraws text only when the skill's revision changes. The description's line count
 * sets both the board size and the height the row reads through GetHeight. Set the desc type
 * before Setup, since Setup and RefreshData branch on it.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
	public class UI_Training_Skill_Desc : AlphaFader
	{
		/// <summary>
		/// Selects the context the panel is shown in. Inventory and PvP let Setup show the register
		/// button, and GarriNex switches the level label to a formatted level string.
		/// </summary>
		public enum SkillDescType
		{
			Default		= 0,
			Inventory	= 1,
			Skill		= 2,
			PvP			= 3,
			GarriNex		= 4
		}

		public GameObject prev_board;
		public GameObject next_board;
		public FrameBoard board;
		public TextLabel prev_name;
		public TextLabel prev_level;
		public TextLabel prev_desc;
		public TextLabel cool_turn;
		public TextLabel activate_desc;
		public TextLabel txt_btn_add_point;
		public TextLabel txt_btn_add_point2;
		public Transform root_equip_enchance_op;
		public ButtonControl btn_register;
		public ButtonControl btn_add_point;
		public ButtonControl btn_add_point2;
		public FrameBoard frame_btn_register;
		public FrameBoard frame_add_point;
		public FrameBoard frame_add_point2;
		public TextLabel txt_select_register;
		// 사이즈 수정 사항
		public float							base_height;
		/// <summary>
		/// Added to the reported height for each description line beyond four. line_size_y does the
		/// same for the board's y size, on top of board_base_y.
		/// </summary>
		public float							line_height;
		public float							board_base_y;
		public float							line_size_y;

		private A.PlayerCharacter				cur_character				= null;
		private A.skill_active_data				skill_active				= null;
		private A.training_dummy				skill_training_dummy		= null;
		/// <summary>
		/// Revision last drawn. Setup sets it to -1 so the next RefreshData redraws, unless the
		/// skill's revision is itself -1.
		/// </summary>
		private int								active_revision_id			= -1;
		private int								training_revision_id		= -1;
		/// <summary>
		/// Time.time at which the training block is due again. RefreshData moves it one second
		/// ahead each time that block runs.
		/// </summary>
		private float							next_update_time			= 0f;
		/// <summary>
		/// Height reported to the row. Setup resets it to base_height, and RefreshData grows it for
		/// long descriptions.
		/// </summary>
		private float							total_height				= 0f;
		private SkillDescType					desc_type					= SkillDescType.Default;

		/// <summary>
		/// Both add-point buttons share OnBtnAddPoint, so either one opens the confirm popup for
		/// the current skill.
		/// </summary>
		public override void Awake()
		{
			base.Awake();
			if (btn_add_point != null)
				btn_add_point.SetCallback(gameObject, "OnBtnAddPoint");
			if (btn_add_point2 != null)
				btn_add_point2.SetCallback(gameObject, "OnBtnAddPoint");
			if(btn_register != null)
				btn_register.SetCallback(gameObject, "OnBtnRegister");
		}

		public void SetDescType(SkillDescType d_type)
		{
			desc_type = d_type;
		}

		/// <summary>
		/// Hides the equipment enchant-option root after the skill setup, so this overload suits
		/// items taken from the training list.
		/// </summary>
		public void Setup(UI_Training_Skill_Item item)
		{
			Setup(item.GetSkillActive());
			root_equip_enchance_op.gameObject.SetActive(false);
		}

		public void Setup(A.skill_active_data s)
		{
			// Without a current character nothing changes, and the previous skill and texts stay
			// on screen.
			cur_character = MainControl.instance.GetCharModel().char_data;
			if (cur_character == null)
				return;
			skill_active = s;
			if (skill_active != null)
			{
				if (skill_training_dummy != null)
					skill_training_dummy = cur_character.GetSkillTrainings().FindTraining(skill_active.GetSkillId());
			}
			else
				skill_training_dummy = null;
			
			// Only the inventory and PvP types touch the register button: it is shown when a skill
			// is given and hidden when none is. Other types leave its state as it was.
			if (desc_type == SkillDescType.Inventory || desc_type == SkillDescType.PvP)
			{
				if (skill_active != null)
					btn_register.gameObject.SetActive(true);
				else
					btn_register.gameObject.SetActive(false);
			}
			if (activate_desc != null)
			{
				// Unlock rule: the character's picked points must reach the skill's
				// learnable_picked_point. For example, 5 picked against a requirement of 5 unlocks
				// the skill, and 4 does not.
				if (cur_character.GetSkillPointInfo().GetPickedPoint() >= GarriNex.SandBox.RefSkillActive.GetInstance().FindSkill(skill_active.GetSkillId()).learnable_picked_point)
				{
					btn_add_point2.gameObject.SetActive(true);
					// With points left, both buttons are enabled with the basic shader. The second
					// button reads enchant for a skill above level 0 and learn for a level-0
					// skill. With no points, both buttons go grayscale, the second is hidden and
					// the hint text reports the shortage.
					if (cur_character.GetRemainSkillPoint() > 0)
					{
						btn_add_point.btn_enable	= true;
						btn_add_point2.btn_enable	= true;
						btn_add_point2.gameObject.SetActive(true);
						if (frame_add_point != null)
							frame_add_point.SetShader(Shader.Find("DSCommon/UI/Basic"));
						if(frame_add_point2 != null)
							frame_add_point2.SetShader(Shader.Find("DSCommon/UI/Basic"));
						activate_desc.gameObject.SetActive(false);
						if (skill_active.GetLevel() > 0)
							txt_btn_add_point2.SetText(MultiLangTable.GetString("SKILL_TRAINING_ENCHANT_BUTTON"));
						else
							txt_btn_add_point2.SetText(MultiLangTable.GetString("SKILL_TRAINING_LEARN_BUTTON"));
					}
					else
					{
						btn_add_point.btn_enable	= false;
						btn_add_point2.btn_enable	= false;
						if (frame_add_point != null)
							frame_add_point.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
						if (frame_add_point2 != null)
							frame_add_point2.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
						activate_desc.gameObject.SetActive(true);
						activate_desc.SetText(MultiLangTable.GetString("SKILL_TRAINING_NOT_ENOUGH_POINT_DESC"));
						btn_add_point2.gameObject.SetActive(false);
					}
					// The skill box's shared used-point label is tinted light for an unlocked
					// skill and red for a locked one.
					UI_SkillBox.instance.used_point.SetColor(new Color(0.8431f, 0.8039f, 0.8039f));
				}
				else
				{
					// Locked skill: the first button is disabled and grayed, the second is hidden,
					// and the hint shows the required picked points formatted into the unlock
					// text.
					btn_add_point.btn_enable = false;
					if (frame_add_point != null)
						frame_add_point.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
					btn_add_point2.gameObject.SetActive(false);
					activate_desc.gameObject.SetActive(true);
					int unlock_point = GarriNex.SandBox.RefSkillActive.GetInstance().FindSkill(skill_active.GetSkillId()).learnable_picked_point;
					activate_desc.SetText(string.Format(MultiLangTable.GetString("SKILL_TRAINING_UNLOCK_DESC"), unlock_point));
					UI_SkillBox.instance.used_point.SetColor(Color.red);
				}
			}
			// Resetting the revisions and the timer makes the RefreshData call below redraw
			// everything for the new skill. total_height restarts from base_height before the line
			// count is measured.
			active_revision_id		= -1;
			training_revision_id	= -1;
			next_update_time		= 0f;
			total_height			= base_height;

			RefreshData();
		}

		/// <summary>
		/// Polls every frame; RefreshData itself skips the redraw until a revision changes.
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (skill_active == null)
				return;
			
			RefreshData();
		}

		public void RefreshData()
		{
			if (skill_active == null)
				return;
			
			// Redraws only when the skill's revision has moved. The training entry is looked up
			// again here, and training_revision_id is reset so the training block below runs too.
			if (active_revision_id != skill_active.revision)
			{
				skill_training_dummy = cur_character.GetSkillTrainings().FindTraining(skill_active.GetSkillId());
				
				active_revision_id	= skill_active.revision;
				training_revision_id = -1;
				prev_name.SetText(skill_active.GetName());
				if (desc_type == SkillDescType.GarriNex)
				{
					prev_level.SetText(string.Format(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL"), skill_active.GetLevel()));
				}
				else
				{
					prev_level.SetText(skill_active.GetLevelText());
				}

				// At max level, the level turns gold, the frame uses the second btn_frame texture,
				// and the button is disabled with a max label while the second button hides.
				// Otherwise the level is green, the first frame texture is used and the label
				// reads enchant.
				if (btn_add_point != null)
				{
					if(skill_active.IsMaxLevel())
					{
						prev_level.SetColor(new Color(0.8235f, 0.5568f, 0.098f));
						if (frame_add_point != null)
						{
							frame_add_point.SetTexture(UI_SkillBox.instance.btn_frame[1]);
							frame_add_point.SetShader(Shader.Find("DSCommon/UI/Basic"));
						}
						btn_add_point.btn_enable	= false;
						txt_btn_add_point.SetText(MultiLangTable.GetString("SKILL_TRAINING_ENCHANT_MAX"));
						txt_btn_add_point.SetColor(new Color(0.6196f, 0.5843f, 0.5843f));

						btn_add_point2.gameObject.SetActive(false);
					}
					else
					{
						prev_level.SetColor(new Color(0.3215f, 0.996f, 0.0392f));
						if(frame_add_point != null)
							frame_add_point.SetTexture(UI_SkillBox.instance.btn_frame[0]);
						txt_btn_add_point.SetText(MultiLangTable.GetString("SKILL_TRAINING_ENCHANT_BUTTON"));
						txt_btn_add_point.SetColor(Color.white);
					}
				}
				cool_turn.SetText(string.Format(MultiLangTable.GetString("INVENTORY_ITEM_INFO_COOLTURN"), skill_active.GetCoolTurn()));
				
				// MakeLetters runs before GetTextBlockLineCounts, so the count is taken after the
				// new blocks are set.
				TextLabel.TextBlock[]	prev_blocks	= skill_active.GetDescBlocks("^G", "^F");
				prev_desc.SetTextBlocks(prev_blocks);
				prev_desc.MakeLetters();

				int line_count = prev_desc.GetTextBlockLineCounts();
				// Up to four lines keep the base board size and leave total_height as Setup set
				// it. Each extra line adds line_height to the height and line_size_y to the board.
				// For example, 6 lines with line_height 20 give base_height + 40.
				if (line_count > 4)
				{
					total_height = base_height + line_height * (line_count - 4);
					Vector2 board_size = board.size;
					board_size.y = board_base_y + line_size_y * (line_count - 4);
					board.SetSize(board_size);
				}
				else
				{
					Vector2 board_size = board.size;
					board_size.y = board_base_y;
					board.SetSize(board_size);
				}
			}
			if (skill_training_dummy != null)
			{
				// When the training entry's revision changes, or once a second, the cached
				// revision and the timer advance.
				if (training_revision_id != skill_training_dummy.revision || Time.time >= next_update_time)
				{
					next_update_time		= Time.time + 1f;
					training_revision_id	= skill_training_dummy.revision;
				}
			}
			else if (training_revision_id == -1)
			{
				// With no training entry, the cached id moves from -1 to 0 once.
				training_revision_id = 0;
			}
		}

		/// <summary>
		/// Shows the skill box's training confirm popup, then hands it the current skill.
		/// </summary>
		private void OnBtnAddPoint(ButtonControl b)
		{
			UI_SkillBox.instance.traning_confirm.Show();
			UI_SkillBox.instance.traning_confirm.Setup(skill_active);
		}

		/// <summary>
		/// Read by the row's AttachDesc. The value reflects the current skill only after Setup has
		/// run its RefreshData.
		/// </summary>
		public float GetHeight()
		{
			return total_height;
		}

		/// <summary>
		/// Looks up the training entry again and caches it. Returns its ref data's time_to_learn,
		/// or -1 when there is no skill or no training entry.
		/// </summary>
		public int GetSelectSkillLearnTime()
		{
			if (skill_active != null)
			{
				skill_training_dummy = cur_character.GetSkillTrainings().FindTraining(skill_active.GetSkillId());
				if (skill_training_dummy != null)
				{
					return skill_training_dummy.ref_data.time_to_learn;
				}
			}
			return -1;
		}
	}
}
