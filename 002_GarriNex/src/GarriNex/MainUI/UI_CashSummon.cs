using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The guardian box's summon window, beside the list: the user's supply (crystal) points. It is
    /// a child of the box's view, which sends it InitSingleton; the crystal shop hides it while open.
    /// </summary>
    public class UI_CashSummon : MonoBehaviour
    {
        static UI_CashSummon _instance;
        public static UI_CashSummon instance
        {
            get { return _instance; }
        }

        public NumberTextLabel txt_crystal_point;
        // The summon button the guardian tutorial's summon steps show: this version summons
        // nothing here, so the view keeps it hidden and it has no callback.
        public ButtonControl btn_summon_guardian;

        void InitSingleton()
        {
            _instance = this;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            txt_crystal_point.SetValueNow(A.GameServerClient.GetInstance().GetSession().guardian_point);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
