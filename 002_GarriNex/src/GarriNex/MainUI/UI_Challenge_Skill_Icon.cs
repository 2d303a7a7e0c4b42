/*
 * A clickable skill slot that is shown in one of three ways: empty with a placeholder texture,
 * holding a skill drawn with the basic shader, or previewing a next skill in grayscale while no
 * skill is held. An optional type_icon shows an element badge when the skill resolves to an
 * element skill. Setup and MakeEmpty reset the slot state, and SetupNext draws a preview only
 * after one of them has left skill_data null.
 */
namespace GarriNex.MainUI
{
    using A;
    using TelteLor.Scene;
    using TelteLor.UI;
    using UnityEngine;
    using SkillData = A.Skill;
    using ElementSkill = A.Guardian;

    public class UI_Challenge_Skill_Icon : ButtonControl
    {
        public MeshSprite icon;
        public MeshSprite type_icon;
        public MeshSprite selected;
        public Texture empty_tex;
        /// <summary>
        /// The skill currently in the slot. When it is null, the slot is empty or only previewing,
        /// and SetupNext checks it to decide whether to draw anything.
        /// </summary>
        [HideInInspector]
        public SkillData skill_data;
        [HideInInspector]
        public SkillData next_skill_data;
        [HideInInspector]
        public int next_open_grade;

        private void SetupTypeICon()
        {
            ElementSkill typed;
            if (this.skill_data != null)
            {
                // An element badge is shown only when GetSkill returns an ElementSkill. This
                // method does not check type_icon for null, so every caller does that check first.
                typed = ((object)this.skill_data.GetSkill()) as ElementSkill;
                if (typed != null)
                {
                    this.type_icon.SetTexture(ElementSkill.GetElementIcon(typed.GetElement()), AssetType.AssetBundle);
                    this.type_icon.gameObject.SetActive(true);
                }
                else
                {
                    this.type_icon.gameObject.SetActive(false);
                }
            }
            else
            {
                this.type_icon.gameObject.SetActive(false);
            }
        }

        public void MakeEmpty()
        {
            this.icon.SetTexture(this.empty_tex);
            this.selected.gameObject.SetActive(false);
            if (this.type_icon != null)
            {
                this.type_icon.gameObject.SetActive(false);
            }
            this.skill_data = null;
            this.next_skill_data = null;
            this.next_open_grade = 0;
        }

        /// <summary>
        /// Clears any pending next-skill preview so the slot shows only s in full color, and turns
        /// off the selection highlight.
        /// </summary>
        public void Setup(SkillData s)
        {
            this.skill_data = s;
            this.next_skill_data = null;
            this.next_open_grade = 0;
            this.selected.gameObject.SetActive(false);
            this.icon.Invalidate();
            this.icon.SetShader(Shader.Find("DSCommon/UI/Basic"));
            this.icon.SetTexture(s.GetIconName(), AssetType.AssetBundle);
            if (this.type_icon != null)
            {
                this.SetupTypeICon();
            }
        }

        /// <summary>
        /// Stores the next skill even when a skill is held, but draws the grayscale preview only
        /// when skill_data is null. Because skill_data is null there, SetupTypeICon then hides the
        /// badge.
        /// </summary>
        public void SetupNext(SkillData next_sa, int open_grade)
        {
            this.next_skill_data = next_sa;
            this.next_open_grade = open_grade;
            if (this.skill_data != null)
            {
                return;
            }
            this.selected.gameObject.SetActive(false);
            this.icon.Invalidate();
            this.icon.SetTexture(this.next_skill_data.GetIconName(), AssetType.AssetBundle);
            this.icon.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
            if (this.type_icon != null)
            {
                this.SetupTypeICon();
            }
        }

        public void SetSelect(bool b)
        {
            this.selected.gameObject.SetActive(b);
        }
    }
}
