using UnityEngine;
using System.Collections.Generic;

using TelteLor.MiniJSON;
using TelteLor.UI;

using Guardian = A.Guardian;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The guardian box's equip view: the guardians placed in the user's slots (the session's
    /// guardian slots), the box's selected guardian marked when it is one of them.
    /// </summary>
    public class UI_GuardianEquipManager : MonoBehaviour
    {
        public UI_Guardian_Item[] slots;
        public MeshSprite select_frame;
        // The leader set, the way to the guardian book and the menu over a worn rune, as the
        // guardian tutorial reads them: this version has no leader set nor book, and its slots show
        // no runes, so the view keeps them hidden and the buttons have no callback.
        public ButtonControl btn_leader_set;
        public ButtonControl btn_move_to_dic;
        public UI_PopupMenuEnchant popup_menu_enchant;

        Guardian target;

        /// <summary>
        /// Shows the slots with g as the guardian to place.
        /// </summary>
        public void Show(Guardian g)
        {
            target = g;
            Show();
        }

        public void Show()
        {
            gameObject.SetActive(true);
            Dictionary<int, long> placed = new Dictionary<int, long>();
            List<object> records = A.GameServerClient.GetInstance().GetSession().guardian_slots;
            if (records != null)
            {
                foreach (JsonDic r in records)
                    placed[r.GetInt("slot")] = r.GetLong("guardian_uid");
            }

            select_frame.gameObject.SetActive(false);
            for (int i = 0; i < slots.Length; i++)
            {
                long uid;
                Guardian g = placed.TryGetValue(i + 1, out uid) ? GuardianManager.instance.GetGuardian(uid) : null;
                if (g == null)
                {
                    slots[i].Init();
                    continue;
                }
                slots[i].Setup(g);
                if (target != null && g.uid == target.uid)
                {
                    select_frame.gameObject.SetActive(true);
                    select_frame.transform.parent = slots[i].transform;
                    select_frame.transform.localPosition = Vector3.zero;
                }
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ClearSelection()
        {
            target = null;
            select_frame.gameObject.SetActive(false);
        }
    }
}
