/*
 * Pops up a list of slots for the events of one multi-event menu entry. Setup fills the slots in
 * order from the entry's Events and hides unused ones. Picking a slot marks the parent entry as
 * selected and passes that slot's event to the owner menu. A touch that lands on no slot closes
 * the popup and reports a cancel.
 */
using UnityEngine;

using A;
using GarriNex.SandBox;
using TelteLor.UI;
using TelteLor;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
    public class UI_Stage_Event_MenuV2_SubMenu : MonoBehaviour
    {
        public UI_Stage_Event_MenuV2 owner;

        [System.Serializable]
        public class SMenu
        {
            public ButtonControl btn_select;
            public MeshSprite ms_icon;
            public TextLabel title;

            private EventScheduleInfo _event_info;

            public EventScheduleInfo Event_Info => _event_info;

            public void SetActive( bool active )
            {
                btn_select.gameObject.SetActive(active);
            }
            public void Setup(EventScheduleInfo event_info)
            {
                // Reactivates the button so a slot hidden by an earlier, shorter Setup reappears.
                btn_select.gameObject.SetActive(true);

                _event_info = event_info;
                title.SetText(RefGameText.GetName(_event_info.name_text_id));
                ms_icon.SetTexture(RefGameText.GetName(_event_info.icon_text_id), AssetType.FILE);
            }


        }
        public SMenu[] menu_items;

        private string _lock_reason;
        private UI_Stage_Event_MenuV2_Item selected_menu_item = null;

        /// <summary>
        /// Used by Update to tell whether a touch hit one of the slot buttons.
        /// </summary>
        private SMenu FindMenu(Collider col)
        {
            foreach( var menu in menu_items)
            {
                if ( menu.btn_select.col == col )
                {
                    return menu;
                }
            }
            return null;
        }

        private SMenu FindMenu(ButtonControl b)
        {
            foreach (var menu in menu_items)
            {
                if (menu.btn_select == b)
                {
                    return menu;
                }
            }
            return null;
        }
        private void Awake()
        {
            foreach (var menu in menu_items)
            {
                menu.btn_select.SetCallback(gameObject, "OnBtnSelect");
            }
        }

        private void Update()
        {
            // Any touch down that misses every slot collider, including one hitting nothing,
            // closes the popup; hits on slots are left to OnBtnSelect.
            TouchData td = InputModule.SingleTouchDown();
            if (td != null)
            {
                Collider col = InputModule.HitCollider(td.pos);
                SMenu menu = FindMenu(col);
                if (menu == null)
                {
                    Hide();
                    owner.OnCancelSelectSubMenuItem();
                }
            }
        }

        public void Setup(UI_Stage_Event_MenuV2_Item selected)
        {
            selected_menu_item = selected;

            // Bounded by both lengths, so events beyond the number of slots are not shown.
            for (int i = 0; i < menu_items.Length && i < selected_menu_item.Events.Length; ++i)
            {
                menu_items[i].Setup(selected_menu_item.Events[i]);
            }

            // Starts at the event count, so when there are at least as many events as slots, no
            // slot is hidden.
            for (int i = selected_menu_item.Events.Length; i < menu_items.Length; ++i)
            {
                menu_items[i].SetActive(false );
            }


            _lock_reason = selected_menu_item.LockReason;

            gameObject.SetActive(true);
        }

        //---------------------------------------
        public void OnBtnSelect(ButtonControl b)
        {
            var menu = FindMenu(b);

            // 메뉴 선택 표시
            owner.ChangeSelectStateUI(selected_menu_item);
            owner.OnSelectEventMenuItem(menu.Event_Info);

            Hide();
        }

        //---------------------------------------
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
