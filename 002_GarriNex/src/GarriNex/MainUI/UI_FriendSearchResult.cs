/*
 * A popup that lists friend-search results, created on first access from a prefab and reused
 * afterwards. Show fades the panel in only when it is hidden, then Setup turns each JSON entry
 * into a SemmyCharData, sorted newest login first. BuildItems then spawns one pooled row per entry
 * in that order. Closing fades the panel out, and OnFadeEnd deactivates the object once the
 * fade-out ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor.UI;
using TelteLor.Scene;
using TelteLor;

namespace GarriNex.MainUI
{
    [RequireComponent(typeof(TelteLor.UI.PopupPanel))]
    public class UI_FriendSearchResult : TelteLor.UI.ScrollBoardControl
    {
        private static UI_FriendSearchResult _instance;
        public static UI_FriendSearchResult instance
        {
            get 
            {
                // The object is activated before InitSingleton is sent. InitSingleton deactivates
                // it again, so the singleton starts hidden until Show is called.
                if (_instance == null)
                {
                    GameObject ui_obj = Instantiate(Resources.Load("ui/UI_FriendSearchResult", typeof(GameObject))) as GameObject;
                    _instance = ui_obj.GetComponent<UI_FriendSearchResult>();
                    if (_instance != null)
                    {
                        MainUI_AttachData.AttachToCamera(_instance);
                        ui_obj.SetActive(true);
                        _instance.SendMessage("InitSingleton");
                    }
                }
                return _instance; 
            }
        }

        private TelteLor.UI.PopupPanel popup_panel;
        public TelteLor.UI.TextLabel searh_name;

        public UI_FriendInfo_Item item_source;
        /// <summary>
        /// Kept in the same order as the built rows; cleared together with them in RemoveAllItems.
        /// </summary>
        public List<UI_FriendInfo_Item.SemmyCharData> search_datas = new List<UI_FriendInfo_Item.SemmyCharData>();

        void InitSingleton()
        {
            popup_panel = GetComponent<TelteLor.UI.PopupPanel>();
            popup_panel.synced_back_button.SetCallback(gameObject, "OnBtnClose");
            // The template row stays inactive; each spawned copy is switched on in MakeNewItem.
            item_source.gameObject.SetActive(false);

            gameObject.SetActive(false);
        }

        void OnBtnClose(ButtonControl b)
        {
            Hide();
        }

        /// <summary>
        /// Only the end of a fade-out hides the object; the end of a fade-in changes nothing.
        /// </summary>
        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Calling Show while already visible skips the fade and input-layer setup and only
        /// rebuilds the list with the new results.
        /// </summary>
        public void Show(string findName, List<object> pc_array)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);

                TelteLor.UI.BaseControl.SetInputLayer(transform, TelteLor.InputModule.layer);

                popup_panel.FadeIn();
            }

            Setup(findName, pc_array);
            BuildItems();
        }

        public void Hide()
        {
            popup_panel.FadeOut();
        }

        public override void RemoveAllItems()
        {
            search_datas.Clear();

            base.RemoveAllItems();
        }

        void Setup(string search_name, List<object> pc_array)
        {
            searh_name.SetText(string.Format("\"{0}\"", search_name));
            // Old rows and data are removed first, so each search replaces the previous list
            // rather than adding to it.
            RemoveAllItems();

            foreach (System.Object aUidCharData in pc_array)
            {
                UI_FriendInfo_Item.SemmyCharData semmiData = new UI_FriendInfo_Item.SemmyCharData();

                // Every element must be a JsonDic, or the cast throws and stops the loop.
                // DateTime.Parse likewise throws on a last_login string it cannot read.
                TelteLor.MiniJSON.JsonDic jsonDic = (TelteLor.MiniJSON.JsonDic)aUidCharData;
                semmiData.account_id = jsonDic.GetString("account_id");
                semmiData.account_type = jsonDic.GetString("account_type");
                semmiData.last_login = System.DateTime.Parse(jsonDic.GetString("last_login"));
                semmiData.char_name = jsonDic.GetString("name");
                semmiData.char_class = jsonDic.GetInt("class_type");
                semmiData.char_level = jsonDic.GetInt("level");


                search_datas.Add(semmiData);
            }

            search_datas.Sort(new ComparSemmiDataByLoginDate());

        }

        private class ComparSemmiDataByLoginDate : IComparer<UI_FriendInfo_Item.SemmyCharData>
        {
            public int Compare(UI_FriendInfo_Item.SemmyCharData x, UI_FriendInfo_Item.SemmyCharData y)
            {
                // Subtracting x from y orders entries by descending last_login. If x logged in at
                // 10:00 and y at 10:05, the result is 300, so x goes after y. Differences under
                // one second truncate to 0 and count as equal.
                return ((int)(y.last_login - x.last_login).TotalSeconds);
            }
        }

        UI_FriendInfo_Item MakeNewItem()
        {
            // Rows come from the pool rather than being instantiated, and DeleteItem returns them
            // there.
            GameObject obj = Pool.Spawn(item_source.transform).gameObject;

            obj.gameObject.SetActive(true);

            ChildAttachData.AttachToParent(scroll_root, obj);

            UI_FriendInfo_Item item = obj.GetComponent<UI_FriendInfo_Item>();

            item.owner = this;

            return item;
        }

        public override void DeleteItem(TelteLor.UI.ScrollBoardItem item)
        {
            TelteLor.Scene.Pool.Despawn(item.transform);
        }

        void BuildItems()
        {
            List<UI_FriendInfo_Item> lstscrollboarditem = new List<UI_FriendInfo_Item>();
            foreach (var aSemmiData in search_datas)
            {
                UI_FriendInfo_Item item = MakeNewItem();

                item.Setup(aSemmiData);

                lstscrollboarditem.Add(item);
            }

            // Replaces the whole items array at once, and PostBuildItemList runs only after every
            // row exists and has been set up.
            items = lstscrollboarditem.ToArray();

            PostBuildItemList();
        }

    }
}
