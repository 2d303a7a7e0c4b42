/*
 * Runs the pre-match screen that puts the player's character beside the chosen opponent's. Show
 * raises the input layer, binds the panel to it, fades in, then loads the player's model and the
 * opponent's model one after the other through _RefreshCharModel before lighting them. Hide lowers
 * that layer and fades out, and OnFadeEnd deactivates the panel once the fade-out ends. The back
 * button returns to the PvP lobby, while the begin button only logs the opponent's guardians.
 */
namespace GarriNex.MainUI
{
    using TelteLor;
    using TelteLor.Scene;
    using TelteLor.UI;
    using TelteLor.MiniJSON;
    using System.Collections;
    using System.Collections.Generic;
    using GarriNex.SandBox;
    using GarriNex.SNS;
    using UnityEngine;
    using CharModel = GarriNex.PCModel;
    using pcdata = A.PlayerCharacter;
    using GuardianData = A.Guardian;
    using DataBaseBase = GarriNex.MainUI.UI_PvP;
    public partial class UI_PvP_Ready : PopupPanel
    {
        public static UI_PvP_Ready instance;
        public MeshSprite back_image;
        public Light char_light;
        public ButtonControl btn_back;
        public ButtonControl btn_begin;
        public Transform char_pos;
        public Transform oppo_pos;

        public Transform my_leader_pos;
        public Transform oppo_leader_pos;

        public TextLabel txt_my_pc_name;
        public TextLabel txt_opponent_name;
    
        public int char_render_queue_offset = 81;
        public float char_scale = 0.45f;

        private CharModel my_pc_model;
        private CharModel opponent_model;
        private pcdata my_pc_data;
        private pcdata opponent_pc_data;
        private GuardianModel my_leader_guarian;
        private GuardianModel opponent_leader_guardian;
        //================================================================	
        private void InitSingleton()
        {
            // The panel starts hidden, and the begin button is hidden and gets no callback here.
            instance = this;
            gameObject.SetActive(false);
            btn_back.SetCallback(gameObject, "OnBtnBack");
            btn_begin.gameObject.SetActive(false);
        }
        //---------------------------------------------------------------	
        public IEnumerator Show(pcdata opponent_pc)
        {

            InputModule.LayerUp();

            // Assigns this panel's controls to the layer just raised.
            BaseControl.SetInputLayer(this.transform, InputModule.layer);

            gameObject.SetActive(true);

            FadeIn();
            // Models load only after the full fade_duration; the opponent loads after the player's
            // model is done, and the light comes on one second later.
            yield return new WaitForSeconds(fade_duration);

            yield return StartCoroutine(SetMyPc());
            yield return StartCoroutine(SetOpponentPc(opponent_pc));
            yield return new WaitForSeconds(1f);
            char_light.gameObject.SetActive(true);
        }

        //-------------------------------------------------------------	
        public void Hide()
        {
            // Balances the LayerUp in Show.
            InputModule.LayerDown();

            FadeOut();
        }

        //-------------------------------------------------------------	
        private void OnFadeEnd(bool is_fade_out)
        {
            // The end of a fade-in leaves the panel active; only a fade-out deactivates it.
            if (is_fade_out)
            {
                gameObject.SetActive(false);
            }
        }

        //-------------------------------------------------------------	
        public void OnBtnBack()
        {
            Hide();
            // The back cancels its own match: closing the pick stops its StartPvp, so nothing is
            // entered, and the lobby's layer is dropped, as its Show raises one again.
            UI_Stage_Deck_Select.instance.Hide();
            InputModule.LayerDown();
            UI_PvP.instance.Show();
        }

        //-------------------------------------------------------------	
        public void OnBtnBegin()
        {
            List<GuardianData> opp_list = null;
            // Guardian lists are keyed by the opponent's uid and pc_slot joined by a colon, and
            // with no entry nothing is logged. opponent_pc_data is set only by SetOpponentPc, so
            // this needs Show to have reached that step.
            string key = opponent_pc_data.uid + ":" + opponent_pc_data.pc_slot;
            if (DataBaseBase.instance.user_guardians_all.TryGetValue(key, out opp_list))
            {
                foreach (GuardianData gd in opp_list)
                {
                    Debug.Log("Opponent Guardian Name : " + gd.name);
                }
            }

        }
        //-------------------------------------------------------------	
        public IEnumerator SetMyPc()
        {
            // The player's side uses the logged-in user's character data and passes true to
            // _RefreshCharModel, while SetOpponentPc passes false.
            my_pc_data = UserClientCore.instance.user.char_datas;
            txt_my_pc_name.SetText(my_pc_data.char_name_kr);
            yield return StartCoroutine(_RefreshCharModel(my_pc_data, true));
        }

        //-------------------------------------------------------------	
        public IEnumerator SetOpponentPc(pcdata opponent_pc)
        {
            opponent_pc_data = opponent_pc;
            txt_opponent_name.SetText(opponent_pc.char_name_kr);
            yield return StartCoroutine(_RefreshCharModel(opponent_pc, false));
        }

        //---------------------------------------------------------------	
    }
}
