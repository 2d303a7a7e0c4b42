/*
 * Handles one talent slot. It stores a skill, shows the select sprite while selected and scales
 * its pivot to 95% while pressed unless locked. It can also toggle its down line and play an
 * upgrade effect. Update calls RefreshData every frame, and Setup calls it once after storing the
 * skill.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;
using TelteLor.Audio;

namespace GarriNex.MainUI
{
	public class UI_Training_Talent_Item : MonoBehaviour
	{
		public UI_Training_Talent_Row		owner;
		public Collider						col;
		public Transform					scale_pivot;
		public MeshSprite					board;
		public MeshSprite					icon;

		public MeshSprite					select;
		public TextLabel					level;
		public TextLabel					talent_name;

		public UI_Training_Talent_Item_Line	line_down;
		public UI_Training_Talent_Item_Line	line_right;
		public Texture						frame_skill;
		public Texture						frame_lock;
		/// <summary>
		/// Scale of scale_pivot captured in Awake; OnUp restores it.
		/// </summary>
		private Vector3						or_scale;
		private bool						locked						= false;
		private A.skill_active_data			pc_skill					= null;

		public A.skill_active_data GetSkill()
		{
			return pc_skill;
		}

		private void Awake()
		{
			or_scale = scale_pivot.localScale;
		}

		// Use this for initialization
		private void Start()
		{
		}

		// Update is called once per frame
		private void Update()
		{
			RefreshData();
		}

		public void Setup(A.skill_active_data ps)
		{
			pc_skill = ps;
			RefreshData();
		}

		private void RefreshData()
		{
		}

		public void OnDown()
		{
			// Locked slots ignore presses, but OnUp still resets their scale.
			if (IsLocked())
				return;

			scale_pivot.localScale = or_scale * 0.95f;
			SoundEffectModule.PlayFromResources("audio_common/battle@skill_button_touch", 0f);
		}

		public void OnUp()
		{
			scale_pivot.localScale = or_scale;
		}

		public void OnSelected()
		{
			select.gameObject.SetActive(true);
		}

		public void OnDeselected()
		{
			select.gameObject.SetActive(false);
		}

		public void ShowDownLine(bool b)
		{
			// Slots without a down line ignore the call.
			if (line_down != null)
			{
				line_down.gameObject.SetActive(b);
			}
		}

		public bool IsLocked()
		{
			return locked;
		}

		public void StartEffect()
		{
			// Plays the upgrade effect at the pivot and a garrinex popup at its world position.
			GarriNex.Effect.Effect_BasicParam.Spawn("ui_skill_upgrade", AssetType.Effect, scale_pivot, scale_pivot, null);
			GarriNex.Field.UI_Damage.Spawn_SkillGarriNex(scale_pivot.position);
		}
	}
}
