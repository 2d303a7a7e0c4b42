/*
 * Handles one skill slot in a training row. Setup shows the skill's icon and level, colors the
 * level by max level or remaining points, and locks the slot when the character's picked points
 * fall short of the skill's requirement. Update checks the skill's revision each frame and calls
 * RefreshData, which reruns Setup and refreshes the skill box's points while that box is active.
 * SetEnableSlot sets registered_check, which makes Setup skip the lock and frame step, so the
 * enabled or grayed look it applied stays.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;
using TelteLor.Audio;

namespace GarriNex.MainUI
{
	public class UI_Training_Skill_Item : MonoBehaviour
	{	
		public UI_Training_Skill_Row		owner;
		public Collider						col;
		public MeshSprite					board;
		public MeshSprite					glass;
		public MeshSprite					icon;
		public MeshSprite					select;
		public MeshSprite					registered;
		public Texture						frame_skill;
		public Texture						frame_lock;
		public TextLabel					skill_level;
		public Transform					effect_target;
		/// <summary>
		/// Scale captured in Awake. OnDown shrinks the slot to 95% of it, and OnUp restores it.
		/// </summary>
		private Vector3						or_scale;
		private bool						locked						= false;
		private A.skill_active_data			pc_skill					= null;
		/// <summary>
		/// Starts at 0, so Update does not refresh a skill whose revision is 0 until that revision
		/// changes.
		/// </summary>
		private int							revision_id					= 0;
		/// <summary>
		/// Set by SetEnableSlot(false). While it is true, Setup leaves locked and the lock visuals
		/// unchanged.
		/// </summary>
		private bool						registered_check			= false;

		public A.skill_active_data GetSkillActive()
		{
			return pc_skill;
		}

		private void Awake()
		{
			or_scale = transform.localScale;
		}

		// Use this for initialization
		private void Start()
		{
		}

		// Update is called once per frame
		private void Update()
		{
			if (pc_skill != null)
			{
				if (revision_id != pc_skill.revision)
				{
					revision_id = pc_skill.revision;
					RefreshData();
				}
			}
		}

		public bool IsLocked()
		{
			return locked;
		}

		public void Setup(A.skill_active_data ps)
		{
			A.PlayerCharacter	cur_character	= MainControl.instance.GetCharModel().char_data;

			// The icon is shown even for a null skill; only Init hides it.
			icon.gameObject.SetActive(true);
			pc_skill				= ps;
			if (skill_level != null)
			{
				if (ps != null)
				{
					skill_level.SetText(ps.GetLevel().ToString());
					if(ps.IsMaxLevel())
						skill_level.SetColor(new Color(0.8235f, 0.5568f, 0.098f));
					else if(cur_character.GetRemainSkillPoint() > 0)
						skill_level.SetColor(new Color(0.3215f, 0.996f, 0.0392f));
					else
						skill_level.SetColor(Color.white);
				}
			}
			// A null skill counts as locked. Otherwise the same picked-point rule as the
			// description panel applies.
			if (registered_check == false)
			{
				if (ps == null)
					locked = true;
				else
				{
					if (cur_character.GetSkillPointInfo().GetPickedPoint() >= GarriNex.SandBox.RefSkillActive.GetInstance().FindSkill(ps.GetSkillId()).learnable_picked_point)
						locked = false;
					else
						locked = true;
				}
				
				if (locked == true)
				{
					icon.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
					board.SetTexture(frame_lock);
					glass.gameObject.SetActive(false);
					if (skill_level != null)
						skill_level.gameObject.SetActive(false);
				}
				else
				{
					icon.SetShader(Shader.Find("DSCommon/UI/Basic"));
					board.SetTexture(frame_skill);
					glass.gameObject.SetActive(true);
					if (skill_level != null)
						skill_level.gameObject.SetActive(true);
				}
			}
			if (pc_skill != null)
				icon.SetTexture(pc_skill.GetIconName(), AssetType.Atlas);
			
			// Setup always hides the selection sprite, so a revision-driven refresh drops the
			// highlight until OnSelected runs again.
			select.gameObject.SetActive(false);
		}

		public void SetEnableSlot(bool b)
		{
			if (b == true)
			{
				icon.SetShader(Shader.Find("DSCommon/UI/Basic"));
				glass.gameObject.SetActive(true);
				registered_check = false;
			}
			else
			{
				icon.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
				glass.gameObject.SetActive(false);
				registered_check = true;
			}
		}

		public void RefreshData()
		{
			Setup(pc_skill);
			if(UI_SkillBox.instance.gameObject.activeSelf)
				UI_SkillBox.instance.RefreshSkillPoints();
		}

		public void OnDown()
		{
			// Locked slots get no press scale and no sound.
			if (IsLocked())
				return;

			transform.localScale = or_scale * 0.95f;
			SoundEffectModule.PlayFromResources("audio_common/battle@skill_button_touch", 0f);
		}

		public void OnUp()
		{			
			// The scale is restored even for locked slots. The rest returns early unless the skill
			// box is in enchant mode, the slot holds a skill and the touch-up hits this slot's
			// collider.
			transform.localScale = or_scale;
			if (!UI_SkillBox.instance.IsEnchantMode())
				return;

			if (pc_skill == null)
				return;
			
			TouchData touch = InputModule.SingleTouchUp();
			if (touch == null)
				return;
			
			Collider c = InputModule.HitCollider(touch.pos);
			if (c == null || c != col)
				return;
		}

		public void OnSelected()
		{
			select.gameObject.SetActive(true);
			// Only unlocked skills are marked as viewed.
			if (locked == false)
				pc_skill.is_viewed = true;
		}

		public void OnDeselected()
		{
			select.gameObject.SetActive(false);
		}

		public void Init()
		{
			pc_skill = null;
			icon.gameObject.SetActive(false);
		}
	}
}
