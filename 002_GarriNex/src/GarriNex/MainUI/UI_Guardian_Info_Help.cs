using UnityEngine;

using TelteLor.UI;

using Guardian = A.Guardian;

namespace GarriNex.MainUI
{
    /// <summary>
    /// What a guardian's type and class mean, up while the guardian's info is touched.
    /// </summary>
    public class UI_Guardian_Info_Help : MonoBehaviour
    {
        public TextLabel txt_type;
        public TextLabel txt_class;

        public void Show(Guardian g)
        {
            if (g == null)
                return;

            txt_type.SetText(MultiLangTable.GetString("GUARDIAN_TYPE_HELP_" + g.GetGuardianType()));
            txt_class.SetText(MultiLangTable.GetString("GUARDIAN_CLASS_HELP_" + g.GetGuardianClass()));
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
