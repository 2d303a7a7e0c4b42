/*
 * Shows a one-image notice whose image and link URLs come from a JSON dictionary, unless the user
 * ticked "not today" for that image less than a day earlier. The choice is stored in PlayerPrefs
 * under the MD5 of the image URL, as a UTC timestamp or as the string "null" when cleared. Show is
 * a coroutine that returns at once for a suppressed notice. Otherwise it waits until a button sets
 * Close, hides the panel and waits for the fade-out to report HideEnd.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TelteLor.UI;
using TelteLor.MiniJSON;
using TelteLor;
using A;
using GarriNex.Popup;
using GarriNex;

namespace GarriNex.MainUI
{
    public class UI_ImageNotice : PopupPanel
    {
        /// <summary>
        /// Waitting lasts until a button is pressed, Close ends that wait, Hiding covers the
        /// fade-out, and HideEnd ends the coroutine.
        /// </summary>
        public enum NotiState
        {
            Waitting = 0,
            Close,
            Hiding,
            HideEnd
        }

        public static UI_ImageNotice instance;
        private NotiState noti_state = NotiState.Waitting;
        private bool check_no_today = false;
        private string img_url;
        private string contents_url;
        public ButtonControl btn_close;
        public ButtonControl btn_no_today;
        public ButtonControl bnt_go_url;
        public Transform icon_check;
        public Transform root_pivot;
        public PictureControl url_image;
        /// <summary>
        /// Registers the instance and starts the panel hidden until Show activates it.
        /// </summary>
        private void InitSingleton()
        {
            instance = this;
            this.gameObject.SetActive(false);
            // The notice's image is loaded through the picture manager.
            PictureDataManager.PrepareSingleton();

            btn_close.SetCallback(this.gameObject, "OnBtnClose");
            btn_no_today.SetCallback(this.gameObject, "OnBtnNoToDay");
            bnt_go_url.SetCallback(this.gameObject, "OnBtnGoUrl");
        }

        public IEnumerator Show(JsonDic url_dic)
        {
            this.img_url = url_dic.GetString("subject_url");
            this.contents_url = url_dic.GetString("content_url");

            // The default "null" matches the value written when the option is unticked, so both
            // mean the notice is not suppressed.
            string save_diff = PlayerPrefs.GetString(EncryptUtils.EncryptMD5(img_url), "null");
            if (save_diff != "null")
            {
                DateTime date;
                date = DateTime.UtcNow;

                // A stored value that fails to parse is ignored and the notice is shown.
                // TimeSpan.Days truncates, so a tick 23 hours ago gives 0 and still suppresses the
                // notice.
                if (DateTime.TryParseExact(save_diff, "yyyy-MM-dd HH:mm:ss",
                    null, System.Globalization.DateTimeStyles.None, out date))
                {
                    TimeSpan diff_time = DateTime.UtcNow - date;
                    Debug.Log(">>>>>>>>>> URL Remain Time " + diff_time.Days);

                    if (diff_time.Days < 1)
                    {
                        // Leaving here happens before LayerUp, so no LayerDown is owed.
                        yield break;
                    }
                }
            }

            this.noti_state = NotiState.Waitting;
            this.check_no_today = false;
            this.icon_check.gameObject.SetActive(false);
            this.url_image.Setup_ForImage(
                this.img_url,
                "image_notice_" + EncryptUtils.EncryptMD5(img_url));
            gameObject.SetActive(true);
            root_pivot.gameObject.SetActive(true);
            // Raises the input layer for the notice; Hide lowers it again.
            InputModule.LayerUp();
            BaseControl.SetInputLayer(transform, InputModule.layer);
            FadeIn();

            // Polls every 0.1 seconds until a button changes the state.
            while (noti_state == NotiState.Waitting)
                yield return new WaitForSeconds(0.1f);

            Hide();

            while (noti_state == NotiState.Hiding)
                yield return new WaitForSeconds(0.1f);
        }


        /// <summary>
        /// Marks the fade-out as running; OnFadeEnd sets HideEnd, which ends Show's second wait.
        /// </summary>
        public void Hide()
        {
            this.noti_state = NotiState.Hiding;
            InputModule.LayerDown();
            this.FadeOut();
        }

        private void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
            {
                this.noti_state = NotiState.HideEnd;
                this.gameObject.SetActive(false);
            }
        }

        public override void Update()
        {
            base.Update();
        }


        private void OnBtnClose(ButtonControl b)
        {
            this.noti_state = NotiState.Close;
        }

        /// <summary>
        /// Each press toggles the option and writes it at once, so the choice is kept even if the
        /// notice is then closed.
        /// </summary>
        private void OnBtnNoToDay(ButtonControl b)
        {
            check_no_today = !check_no_today;

            if (check_no_today)
            {
                this.icon_check.gameObject.SetActive(true);
                PlayerPrefs.SetString(EncryptUtils.EncryptMD5(img_url), DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            else
            {
                this.icon_check.gameObject.SetActive(false);
                PlayerPrefs.SetString(EncryptUtils.EncryptMD5(img_url), "null");
            }
        }

        /// <summary>
        /// Closes the notice and opens the content URL.
        /// </summary>
        private void OnBtnGoUrl(ButtonControl b)
        {
            Debug.Log(">>>>>>>>> Open URL~~~~!!!!!!");
            this.noti_state = NotiState.Close;


            Application.OpenURL(contents_url);
        }
    }
}
