/*
 * A guild settings tab that shows one renamable label per grade. Each GradeView pairs a label and
 * a modify button with a grade number. A button press opens the grade-setting popup for that grade
 * and registers this object for its change callback. The names are read from GuildData_Loader on
 * each Show and again in ChangeApplied.
 */
using UnityEngine;
using TelteLor.UI;
using GarriNex.Popup;

namespace GarriNex.MainUI
{
    public class UI_GuildSettingPage_Grade : UI_TabPageBase
    {
        [System.Serializable]
        public class GradeView
        {
            public TelteLor.UI.TextLabel txt_grade_name;
            public TelteLor.UI.ButtonControl btn_modify;
            public int grade;

            public void SetCallback(GameObject obj, string callback)
            {
                btn_modify.SetCallback(obj, callback);
            }
        }

        public GradeView[] gradeViews;

        public override void Awake()
        {
            base.Awake();

            foreach (var lstGradeView in gradeViews)
            {
                lstGradeView.SetCallback(gameObject, "OnModifyGrade");
            }
        }

        public override void Show(bool init)
        {
            base.Show(init);

            UpdateGuildName();
            EndShow();
        }

        private void UpdateGuildName()
        {
            foreach (var lstGradeView in gradeViews)
            {
                lstGradeView.txt_grade_name.SetText(GuildData_Loader.instance.GetGradeName(lstGradeView.grade));
            }
        }

        private int GetCurrentSelectedGrade(ButtonControl b)
        {
            foreach (var lstGradeView in gradeViews)
            if (lstGradeView.btn_modify == b)
                return lstGradeView.grade;

            // -1 marks a button that matches no GradeView; OnModifyGrade then does nothing.
            return -1;
        }

        private void OnModifyGrade(ButtonControl b)
        {
            int grade = GetCurrentSelectedGrade(b);
            if (grade != -1)
            {
                UI_Popup_GuildGradeSetting.instance.Show(grade);
                // Registers this object with the popup for grade changes; ChangeApplied re-reads
                // every grade name rather than just the one edited.
                UI_Popup_GuildGradeSetting.instance.SetGradeModifyChangeCallback(gameObject);
            }
        }

        void ChangeApplied()
        {
            UpdateGuildName();
        }
    }
}
