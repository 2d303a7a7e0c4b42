/*
 * Drives a battle-settings popup with an auto-skill toggle and a double-speed toggle. It is
 * created lazily from a Resources prefab and kept as one shared instance. Show reads both choices
 * from PlayerPrefs, blocks auto below the main character's unlock level, and shows the speed
 * button instead of the auto button in replay modes. The setters and button handlers update the
 * icon, the effect object and the saved preference; double speed sets Time.timeScale, and auto
 * keeps the screen awake. Show clears _apply_start first, so the setters hold back those global
 * effects until ApplyStart is set.
 */
using A;
using battle_mode = A.OfflineGameMode;
using TelteLor.UI;
using GarriNex.Popup;
using UnityEngine;

namespace GarriNex.Field
{
    public class UI_SelectBattleEnv : PopupPanel
    {
        public ButtonControl btn_auto_select;
        public MeshSprite image_auto_select;
        /// <summary>
        /// Index 0 is shown while auto is on and index 1 while it is off, so the array needs at
        /// least two entries.
        /// </summary>
        public Texture[] image_auto_select_texs;
        public GameObject effect_auto;

        public ButtonControl btn_speed_x2;
        public MeshSprite image_speed_select;
        /// <summary>
        /// Same layout as the auto textures: index 0 for on, index 1 for off.
        /// </summary>
        public Texture[] image_speed_select_texs;
        public GameObject effect_speed_2x;

        protected bool auto_select_skill = false;
        protected bool speed_up_x2 = false;

        /// <summary>
        /// While false, the IsAutoSelect and IsSpeedX2Select setters reset sleep timeout and time
        /// scale to their defaults instead of applying the choice.
        /// </summary>
        protected bool _apply_start = false;

        private static UI_SelectBattleEnv _instance = null;
        public static UI_SelectBattleEnv instance
        {
            get
            {
                if (_instance == null)
                {
                    // Instantiates the prefab at "field/UI_SelectBattleEnv"; the instance's
                    // GetComponent result is stored, and when it is null the next access
                    // instantiates again.
                    GameObject obj = GameObject.Instantiate(Resources.Load("field" + "/" + "UI_SelectBattleEnv", typeof(GameObject))) as GameObject;
                    obj.name = "UI_SelectBattleNev";
                    _instance = obj.GetComponent<UI_SelectBattleEnv>();
                    if (_instance != null)
                    {
                        FieldUI_AttachData.AttachToCamera(_instance);
                        // InitSingleton wires both buttons and deactivates the object, so the
                        // panel stays hidden until Show.
                        _instance.InitSingleton();
                    }
                }
                return _instance;
            }
        }

        public static bool IsCreated()
        {
            return _instance != null;
        }

        public bool ApplyStart
        {
            set
            {
                _apply_start = value;
                // RefreshState reapplies both flags without reading _apply_start, so the current
                // choices take effect whether true or false is assigned.
                RefreshState();
            }

            get
            {
                return _apply_start;
            }
        }

        public bool IsAutoSelect
        {
            set
            {
                auto_select_skill = value;
                // RefreshAutoModeBtn also writes "battle_auto", so every assignment saves the
                // value.
                RefreshAutoModeBtn();
                if (auto_select_skill && _apply_start)
                {
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                }
                else
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                }
            }
            get
            {
                return auto_select_skill;
            }
        }

        public bool IsSpeedX2Select
        {
            set
            {
                speed_up_x2 = value;
                // RefreshSpeedUpModeBtn saves "battle_spped_2x" only outside the two replay modes.
                RefreshSpeedUpModeBtn();
                if (speed_up_x2 && _apply_start)
                {
                    Time.timeScale = 2.0f;
                }
                else
                {
                    Time.timeScale = 1.0f;
                }
            }
            get
            {
                return speed_up_x2;
            }
        }

        void InitSingleton()
        {
            _instance = this;

            // Callbacks are registered by method name on this GameObject, so renaming
            // OnBtnAutoSelect or OnBtnSpeedUp breaks the buttons.
            btn_auto_select.SetCallback(this.gameObject, "OnBtnAutoSelect");
            btn_speed_x2.SetCallback(this.gameObject, "OnBtnSpeedUp");
            this.gameObject.SetActive(false);
        }

        void OnFadeEnd(bool is_fade_out)
        {
            // Deactivates only after a fade-out; a fade-in leaves the object active.
            if (is_fade_out)
            {
                this.gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            int nDefaultIsAutoSelect = PlayerPrefs.GetInt("battle_auto", 0);
            // Below the unlock level a saved auto choice is cleared: with "battle_auto" at 1,
            // level 5 and threshold 10, 5 < 10 so the pref and local value become 0.
            if (FieldControl.instance.GetMainPC().char_data.level < (long)user_conf_ptbl.Get().threshold("auto_battle_unlock_level"))
            {
                if (nDefaultIsAutoSelect != 0)
                {
                    PlayerPrefs.SetInt("battle_auto", 0);
                    nDefaultIsAutoSelect = 0;
                }
            }

            bool showAuto = true;

            // Cleared before the setters run, so they only refresh visuals and prefs and leave
            // time scale at 1 and sleep at the system setting.
            _apply_start = false;
            // Only exactly 1 means on; a stored 2 gives false, and the setter then overwrites the
            // pref with 0.
            if (nDefaultIsAutoSelect == 1)
            {
                this.IsAutoSelect = true;
            }
            else
            {
                this.IsAutoSelect = false;
            }

            int nDefaultIsSpeedX2Select = PlayerPrefs.GetInt("battle_spped_2x", 0);
            if (nDefaultIsSpeedX2Select == 1)
            {
                this.IsSpeedX2Select = true;
            }
            else
            {
                this.IsSpeedX2Select = false;
            }

            this.gameObject.SetActive(true);

            if (showAuto == false)
            {
                this.IsSpeedX2Select = false;
                this.IsAutoSelect = false;
            }

            // The speed button stays hidden outside replays, so double speed there comes only from
            // the saved pref.
            btn_speed_x2.gameObject.SetActive(false);

            btn_auto_select.gameObject.SetActive(showAuto);

            if (FieldControl.instance.GetBattleMode() == battle_mode.Replay_PVP ||
                FieldControl.instance.GetBattleMode() == battle_mode.Replay_Challenge)
            {
                // In replays speed starts at normal; because RefreshSpeedUpModeBtn skips the pref
                // write in these modes, the saved non-replay choice is kept.
                this.IsSpeedX2Select = false;
                btn_speed_x2.gameObject.SetActive(true);
                btn_auto_select.gameObject.SetActive(false);
            }

            FadeIn();
        }

        public void Hide()
        {
            FadeOut();
        }

        /// <summary>
        /// Shows texture 0 and the effect when on, texture 1 when off, and saves the choice as 1 or
        /// 0.
        /// </summary>
        public void RefreshAutoModeBtn()
        {
            if (auto_select_skill)
            {
                image_auto_select.SetTexture(image_auto_select_texs[0]);
                effect_auto.SetActive(true);
                PlayerPrefs.SetInt("battle_auto", 1);
            }
            else
            {
                image_auto_select.SetTexture(image_auto_select_texs[1]);
                effect_auto.SetActive(false);
                PlayerPrefs.SetInt("battle_auto", 0);
            }
        }

        public void RefreshSpeedUpModeBtn()
        {
            if (speed_up_x2)
            {
                image_speed_select.SetTexture(image_speed_select_texs[0]);
                effect_speed_2x.SetActive(true);
                if (FieldControl.instance.GetBattleMode() != battle_mode.Replay_PVP && FieldControl.instance.GetBattleMode() != battle_mode.Replay_Challenge)
                {
                    PlayerPrefs.SetInt("battle_spped_2x", 1);
                }
            }
            else
            {
                image_speed_select.SetTexture(image_speed_select_texs[1]);
                effect_speed_2x.SetActive(false);
                if (FieldControl.instance.GetBattleMode() != battle_mode.Replay_PVP && FieldControl.instance.GetBattleMode() != battle_mode.Replay_Challenge)
                {
                    PlayerPrefs.SetInt("battle_spped_2x", 0);
                }
            }
        }

        /// <summary>
        /// Applies both choices globally; unlike the setters it does not check _apply_start.
        /// </summary>
        void RefreshState()
        {
            if (auto_select_skill)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }

            if (speed_up_x2)
            {
                Time.timeScale = 2.0f;
            }
            else
            {
                Time.timeScale = 1.0f;
            }
        }

        public void OnBtnAutoSelect(ButtonControl b)
        {
            // Same level gate as Show: below the threshold the toggle is refused and a localized
            // notice shows the required level.
            if (FieldControl.instance.GetMainPC().char_data.level < (long)user_conf_ptbl.Get().threshold("auto_battle_unlock_level"))
            {
                UI_Popup_Warning_Notice.instance.PushNotice(
                    MultiLangTable.GetString("POPUP_AUTOSKILL_LOCKED_DESC", user_conf_ptbl.Get().threshold("auto_battle_unlock_level")));
                return;
            }

            // Toggles and applies the sleep timeout at once, without consulting _apply_start as
            // the IsAutoSelect setter does.
            auto_select_skill = !auto_select_skill;
            if (auto_select_skill)
            {
                image_auto_select.SetTexture(image_auto_select_texs[0]);
                effect_auto.SetActive(true);
                PlayerPrefs.SetInt("battle_auto", 1);
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
            else
            {
                image_auto_select.SetTexture(image_auto_select_texs[1]);
                effect_auto.SetActive(false);
                PlayerPrefs.SetInt("battle_auto", 0);
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
        }

        public void OnBtnSpeedUp(ButtonControl b)
        {
            // No level gate here; the new time scale applies immediately, and the pref is written
            // only outside replay modes.
            speed_up_x2 = !speed_up_x2;
            if (speed_up_x2)
            {
                image_speed_select.SetTexture(image_speed_select_texs[0]);
                effect_speed_2x.SetActive(true);
                Time.timeScale = 2.0f;
                if (FieldControl.instance.GetBattleMode() != battle_mode.Replay_PVP && FieldControl.instance.GetBattleMode() != battle_mode.Replay_Challenge)
                {
                    PlayerPrefs.SetInt("battle_spped_2x", 1);
                }
            }
            else
            {
                image_speed_select.SetTexture(image_speed_select_texs[1]);
                effect_speed_2x.SetActive(false);
                Time.timeScale = 1.0f;
                if (FieldControl.instance.GetBattleMode() != battle_mode.Replay_PVP && FieldControl.instance.GetBattleMode() != battle_mode.Replay_Challenge)
                {
                    PlayerPrefs.SetInt("battle_spped_2x", 0);
                }
            }
        }

        /// <summary>
        /// Clip handed to the shared sound-effect module by OnClickSE.
        /// </summary>
        public AudioClip audio_se;

        /// <summary>
        /// The panel's sound, played with the battle's music as the field starts.
        /// </summary>
        public void OnClickSE()
        {
            TelteLor.Audio.SoundEffectModule.Play(audio_se);
        }
    }
}
