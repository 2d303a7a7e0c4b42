using UnityEngine;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The guardian equip view's menu over a worn rune: its set option's description and its
    /// enchant, as the guardian tutorial's rune steps read them. Nothing opens it in this version:
    /// the box's view keeps it hidden.
    /// </summary>
    public class UI_PopupMenuEnchant : MonoBehaviour
    {
        public Transform set_op_desc_pivot;
        public UI_GuardianBoxV2.StateButton btn_enchant;
    }
}
