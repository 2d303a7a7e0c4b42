/*
 * Holds the board, texts and learn and garrinex buttons of the talent panel that the talent list
 * attaches under the selected row. Awake binds both buttons, and GetHeight feeds the row's target
 * height.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;


namespace GarriNex.MainUI
{
	/// <summary>
	/// Talent description panel. It grows its row by GetHeight and gates the learn and garrinex
	/// buttons on remaining skill points.
	/// </summary>
	public class UI_Training_Talent_Desc : AlphaFader
	{
		public FrameBoard board;
		public TextLabel talent_name;
		public TextLabel level;
		public TextLabel desc;
		public ButtonControl btn_learn;
		public ButtonControl btn_garrinex;
		public MeshSprite btn_learn_img;
		public MeshSprite btn_garrinex_img;

		public float base_height;
		public float line_height;
		public float board_base_y;

		/// <summary>
		/// Starts at 0f. While it stays 0, an attached row keeps item_height.
		/// </summary>
		private float total_height = 0f;

		public override void Awake()
		{
			base.Awake();
			btn_learn.SetCallback(gameObject, "OnBtnLearn");
			btn_garrinex.SetCallback(gameObject, "OnBtnGarriNex");
		}

		public void Setup(UI_Training_Talent_Item slot)
		{

		}

		public void SetButtonState()
		{
			// Returns early without a character model. At zero or fewer points, the buttons are
			// disabled by turning off their colliders, not only by graying their images.
			if (MainControl.instance.GetCharModel() == null)
				return;
			A.PlayerCharacter cur_character = MainControl.instance.GetCharModel().char_data;
			if (cur_character.GetRemainSkillPoint() <= 0)
			{
				btn_learn_img.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
				btn_garrinex_img.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
				btn_learn.col.enabled = false;
				btn_garrinex.col.enabled = false;
			}
			else
			{
				btn_learn_img.SetShader(Shader.Find("DsCommon/UI/Basic"));
				btn_garrinex_img.SetShader(Shader.Find("DsCommon/UI/Basic"));
				btn_learn.col.enabled = true;
				btn_garrinex.col.enabled = true;
			}
		}

		private void OnBtnLearn(ButtonControl b)
		{
		}

		private void OnBtnGarriNex(ButtonControl b)
		{
		}

		public float GetHeight()
		{
			return total_height;
		}
	}
}
