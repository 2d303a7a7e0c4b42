using UnityEngine;

using TelteLor.UI;
using TelteLor.Scene;

using GuardianSkillActive = A.Skill;

namespace GarriNex.MainUI
{
    /// <summary>
    /// A skill slot of a guardian's description: the skill the guardian has in it, and the one a
    /// later grade brings (locked, with the grade that opens it) when it has none or a better one
    /// comes.
    /// </summary>
    public class UI_Equip_Guardian_Skill : MonoBehaviour
    {
        public Collider col;
        public MeshSprite skill_icon;
        public MeshSprite ms_lock;
        public TextLabel txt_open_grade;

        GuardianSkillActive skill;
        GuardianSkillActive next_skill;
        int next_open_grade;

        public void Setup(GuardianSkillActive s)
        {
            skill = s;
            skill_icon.gameObject.SetActive(true);
            skill_icon.SetTexture(s.GetIconKey(), AssetType.ATLAS);
            ms_lock.gameObject.SetActive(false);
            txt_open_grade.gameObject.SetActive(false);
        }

        /// <summary>
        /// The skill of a later grade (null: none). A slot without a skill shows it locked.
        /// </summary>
        public void SetupNext(GuardianSkillActive s, int open_grade)
        {
            next_skill = s;
            next_open_grade = open_grade;

            if (skill == null && next_skill != null)
            {
                skill_icon.gameObject.SetActive(true);
                skill_icon.SetTexture(next_skill.GetIconKey(), AssetType.ATLAS);
                ms_lock.gameObject.SetActive(true);
                txt_open_grade.gameObject.SetActive(true);
                txt_open_grade.SetText(MultiLangTable.GetString("GUARDIAN_SKILL_OPEN_GRADE", next_open_grade));
            }
        }

        public void MakeEmpty()
        {
            skill = null;
            next_skill = null;
            next_open_grade = 0;
            ms_lock.gameObject.SetActive(false);
            txt_open_grade.gameObject.SetActive(false);
        }

        public GuardianSkillActive GetSkillActive()
        {
            return skill;
        }

        public GuardianSkillActive GetNextSkillActive()
        {
            return next_skill;
        }

        public int GetNextOpenGrade()
        {
            return next_open_grade;
        }
    }
}
