/*
 * Shows a pooled, scrollable popup with one UI_ShardDungeonSchedule_Item row for each entry
 * returned by GClass148.smethod_0().method_6(53). The instance property builds the single panel
 * from a Resources prefab on first access. Show raises the input layer, fades in and rebuilds the
 * rows; Hide lowers the layer and fades out, and OnFadeEnd deactivates the object afterwards. Rows
 * are spawned from item_source through Pool and handed back in DeleteItem. Each row gets this
 * panel as owner and shares desc_skill, and a row whose event ends sends OnEventActivated back
 * here.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using TelteLor.UI;
using TelteLor;
using TelteLor.Scene;
using GClass140 = GarriNex.EventScheduleInfo;
using GClass148 = GarriNex.EventManager;

namespace GarriNex.MainUI
{
    [RequireComponent(typeof(TelteLor.UI.PopupPanel))]
    public class UI_ShardDungeonSchedule : TelteLor.UI.ScrollBoardControl
    {
        static UI_ShardDungeonSchedule _instance;
        /// <summary>
        /// Lazily created: the prefab at ui/UI_ShardDungeonSchedule is instantiated, attached to
        /// the camera, activated and sent InitSingleton, which leaves it inactive. If the prefab
        /// has no such component, _instance stays null and the next access instantiates again.
        /// </summary>
        public static UI_ShardDungeonSchedule instance
        {
            get 
            {
                if (_instance == null)
                {
                    {
                        GameObject obj = GameObject.Instantiate(Resources.Load("ui/" + typeof(UI_ShardDungeonSchedule).Name, typeof(GameObject))) as GameObject;
                        _instance = obj.GetComponent<UI_ShardDungeonSchedule>();
                        if (_instance != null)
                        {
                            MainUI_AttachData.AttachToCamera(_instance);
                            obj.SetActive(true);
                            _instance.SendMessage("InitSingleton");
                        }
                    }
                }

                return _instance;
            }
        }
        public TelteLor.UI.ButtonControl btn_close;
        public UI_ShardDungeonSchedule_Item item_source;
        public TelteLor.UI.TextLabel txt_no_items;
        public UI_Tooltip_Skill desc_skill; //! UI_Tooltip_Skill 소환을 피하기 위해 아이템 샘플 갯수를 마음대로 늘리지 못 한다!!
		PopupPanel popup_panel;
        /// <summary>
        /// Runs once from the instance getter. It hides the item_source template and the shared
        /// tooltip so only spawned copies appear, then deactivates the panel so it stays closed
        /// until Show.
        /// </summary>
        void InitSingleton()
        {
            btn_close.SetCallback(gameObject, "OnBtnClose");
            popup_panel = gameObject.GetComponent<PopupPanel>();
            item_source.gameObject.SetActive(false);
            desc_skill.gameObject.SetActive(false);
            gameObject.SetActive(false);
            refresh_count = 0;
        }
        public void Show()
        {
            // The object stays active until OnFadeEnd, so this also returns while a fade-out is
            // still running, which keeps LayerUp from running twice without a matching LayerDown.
            if (gameObject.activeSelf)
                return;

            gameObject.SetActive(true);
            // 콘텐츠에 켜놓은 스킬툴팁을 강제로 닫는다.
            desc_skill.gameObject.SetActive(false);
            // 인풋도 다른 팝업이 액팅 되지 않도록 강제로 닫는다.
            InputModule.LayerUp();
            // Gives this panel's controls the layer just raised, so they take input while popups
            // below do not.
            BaseControl.SetInputLayer(transform, InputModule.layer);
            // 팝업 등장 연출 컨트롤 하기
            popup_panel.FadeIn();
            // 명단을 세팅함
            SetupSchaduleItem();

            // While the stage screen is open, its event widget stays hidden for as long as this
            // popup is shown; Hide brings it back only when the stage is in event mode.
            if(UI_Stage_Normal.instance.gameObject.activeSelf)
            {
                UI_Stage_Normal.instance.ui_event_v2.gameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            // The fade-out check stops a second close click during the fade from calling LayerDown
            // again, which would drop one layer too many.
            if (gameObject.activeSelf && false == popup_panel.IsFadingOut())
            {
                // 인풋 해제하고
                InputModule.LayerDown();
                // 판넬 닫는 연출 요청
                popup_panel.FadeOut();

                if (UI_Stage_Normal.instance.gameObject.activeSelf)
                {
                    if(UI_Stage_Normal.instance.IsEventMode())
                    {
                        UI_Stage_Normal.instance.ui_event_v2.gameObject.SetActive(true);
                    }
                }
            }
        }
		/// <summary>
		/// Deactivation waits for the fade-out to finish; a fade-in end leaves the object active.
		/// </summary>
		void OnFadeEnd(bool is_fade_out)
		{
            if (is_fade_out)
            {
				gameObject.SetActive(false);
            }
		}
		void OnBtnClose(TelteLor.UI.ButtonControl b)
		{
			Hide();
		}
        UI_ShardDungeonSchedule_Item MakeNewItem()
        {
            Transform t = Pool.Spawn(item_source.transform);
            t.gameObject.SetActive(true);
            UI_ShardDungeonSchedule_Item item = t.GetComponent<UI_ShardDungeonSchedule_Item>();
            // The owner is set before the caller runs Setup, because Setup calls RefreshTime,
            // which can message the owner at once.
            item.owner = this;
            ChildAttachData.AttachToParent(this.scroll_root, t);
            return item;
        }

        /// <summary>
        /// Rows come from Pool.Spawn in MakeNewItem, so they go back to the pool rather than being
        /// destroyed.
        /// </summary>
        public override void DeleteItem(TelteLor.UI.ScrollBoardItem item)
        {
            Pool.Despawn(item.transform);
        }

        /// <summary>
        /// The rebuild runs in this order: clear the old rows, drop entries whose method_1() is
        /// true, sort by method_8() ascending, then skip entries whose method_4() is true while
        /// spawning. Example: method_8 values 2h, 10m and 45m become rows in the order 10m, 45m,
        /// 2h.
        /// </summary>
        void SetupSchaduleItem()
        {
            RemoveAllItems();

            List<GClass140> config_datas = new List<GClass140>();
            // 샤드 던전 일정 정보를 가져온다.
            GClass140[] EVENT_tmp = GClass148.smethod_0().method_6(53);
            
            // 열기 시간이 지난 것은 제외.
            if (EVENT_tmp != null && EVENT_tmp.Length > 0)
            {
                foreach (GClass140 data in EVENT_tmp)
                {
                    if(data.method_1())
                        continue;

                    config_datas.Add(data);
                }
            }
            txt_no_items.gameObject.SetActive(false);

            // 남은 시간이 가장 적은 순서로 정렬
            config_datas.Sort(new ComparEventOpen());

            List<UI_ShardDungeonSchedule_Item> making_items = new List<UI_ShardDungeonSchedule_Item>();
            foreach (GClass140 data in config_datas)
            {
                if (data.method_4() == true)
                    continue;

                UI_ShardDungeonSchedule_Item item = MakeNewItem();
                item.Setup(data);
                item.desc_skill = this.desc_skill;
                making_items.Add(item);               
            }

            // The finished array replaces items before PostBuildItemList, so that call works on
            // exactly the rows just spawned.
            this.items = making_items.ToArray();
            PostBuildItemList();

            refresh_count = 0;
        }

        class ComparEventOpen : IComparer<GClass140>
        {
            public int Compare(GClass140 i1, GClass140 i2)
            {
                TimeSpan time1 = i1.method_8();
                TimeSpan time2 = i2.method_8();

                // Gives ascending TimeSpan order. Equal spans compare as 0, and List.Sort keeps no
                // fixed order between such entries.
                return time1.CompareTo(time2);
            }
        }
        int refresh_count;

        /// <summary>
        /// A row sends this through SendMessage when its event's method_1() turns true. It closes
        /// the guardian info popup a row may have opened, unless that popup is already fading out,
        /// and then closes this schedule.
        /// </summary>
        void OnEventActivated(UI_ShardDungeonSchedule_Item active_item)
        {
            if (UI_OtherUserInfo.instance.gameObject.activeSelf
                && !UI_OtherUserInfo.instance.IsFadingOut())
            {
                UI_OtherUserInfo.instance.Hide();                
            }
            this.Hide();
        }
    }
}
