/*
 * Converts one guardian into crystal points. Show stores the guardian, fills the slot and the
 * current point total, and reads the price from a table keyed by star grade and pattern. Pressing
 * change sends the request directly, or opens a separate confirmation popup instead when the
 * guardian has four stars or more. The request coroutine keeps input blocked while it plays two
 * effects, empties the slot, pushes the new total to other screens and hides the popup.
 * is_process_ok blocks repeat presses after a success until the next Show.
 */
using UnityEngine;
using System.Collections;
using TelteLor.MiniJSON;
using System.Collections.Generic;
using GarriNex.Effect;
using GarriNex;
using GarriNex.SandBox;
using GarriNex.MainUI;

using Guardian = A.Guardian;
using StaticInfo = GarriNex.SandBox.RefConstant;

namespace GarriNex.Popup
{
  public class UI_Popup_ChangeCrystal : TelteLor.UI.PopupPanel
  {

    public TelteLor.UI.NumberTextLabel my_crystal;
    public TelteLor.UI.TextLabel result_count;
    public TelteLor.UI.MeshSprite icon_my_crystal;
    public Transform icon_effect_pivot;

    public TelteLor.UI.ButtonControl btn_close;
    public TelteLor.UI.ButtonControl btn_close2;
    public TelteLor.UI.ButtonControl btn_change;
    public TelteLor.UI.ButtonControl btn_help;

    //empty slot
    public Texture tx_empty_guardian;
    public UI_Guardian_Item guardian_slot;
    Guardian target_guardian;
    bool is_process_ok = false;

    static UI_Popup_ChangeCrystal _instance = null;

    /// <summary>
    /// Lazy singleton: the first access loads the prefab from Resources and attaches it to the
    /// camera. It is then activated so SendMessage can reach InitSingleton, which deactivates it
    /// again.
    /// </summary>
    public static UI_Popup_ChangeCrystal instance
    {
      get
      {
        if (_instance == null)
        {
          GameObject ui = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_ChangeCrystal", typeof(GameObject)));
          _instance = ui.GetComponent<UI_Popup_ChangeCrystal>();
          if (_instance != null)
          {
            MainUI_AttachData.AttachToCamera(_instance);
            ui.SetActive(true);
            _instance.SendMessage("InitSingleton");
          }
        }
        return _instance;
      }
    }

    // Use this for initialization
    void InitSingleton()
    {
      // The popup starts hidden and only becomes visible through Show.
      gameObject.SetActive(false);
      btn_close.SetCallback(gameObject, "OnBtnClose");
      btn_close2.SetCallback(gameObject, "OnBtnClose");
      btn_change.SetCallback(gameObject, "OnBtnChange");
      btn_help.SetCallback(gameObject, "OnBtnHelp");
    }

    public void Show(Guardian g)
    {
      target_guardian = g;
      guardian_slot.Setup(g);
      my_crystal.SetValueNow(BaseServerData.g_user_data.guardian_point);
      // Cleared here so a guardian can be converted again after an earlier success.
      is_process_ok = false;
      RefreshPrice();
      // Raising the input layer and binding this popup's controls to it keeps the controls
      // underneath from reacting; Hide lowers it again.
      TelteLor.InputModule.LayerUp();
      TelteLor.UI.BaseControl.SetInputLayer(this.transform, TelteLor.InputModule.layer);
      gameObject.SetActive(true);
      FadeIn();
    }

    public void RefreshPrice()
    {
      if (target_guardian != null)
      {
        // Star grade and pattern are cast to byte to form the lookup key for the point record.
        RefGuardianPoint.RefGuardianPoint_Record rec = RefGuardianPoint.instance.Get((byte)target_guardian.star_grade, (byte)target_guardian.pattern);
        result_count.SetText(rec.guardian_point.ToString("N0"));
      }
      else
        result_count.SetText("Target Guardian is NULL!!");
    }

    public void Hide()
    {
      TelteLor.InputModule.LayerDown();
      FadeOut();
    }

    /// <summary>
    /// Only the end of a fade-out deactivates the object; the end of a fade-in leaves it shown.
    /// </summary>
    void OnFadeEnd(bool is_fade_out)
    {
      if (is_fade_out)
        gameObject.SetActive(false);
    }

    override public void Update()
    {
      base.Update();
      if (btn_change.input_layer != TelteLor.InputModule.layer)
        return;
    }


    public void ClearSlot()
    {
      guardian_slot.Init();
      guardian_slot.board.SetTexture(tx_empty_guardian);
    }

    void OnBtnClose(TelteLor.UI.ButtonControl b)
    {
      Hide();
    }

    void OnBtnChange(TelteLor.UI.ButtonControl b)
    {
      if (is_process_ok == true)
        return;

      // Refuses when the current total has already reached or passed the cap read from the
      // constant table.
      if (BaseServerData.g_user_data.guardian_point >= StaticInfo.GetInfo().Get("max_guardian_point"))
      {
        UI_Popup.Spawn_CommonSendReqError("SERR_MAX_GUARDIAN_POINT_EXCEED");
        return;
      }
      //if item is 4 star or higher
      if (target_guardian.star_grade >= 4)
        UI_Popup.Spawn_ChangeGuardianConfirm(target_guardian.star_grade);
      else
        SendMsgChangeCrystal();
    }

    public void SendMsgChangeCrystal()
    {
      StartCoroutine(_SendMsgChangeCrystal());
    }

    IEnumerator _SendMsgChangeCrystal()
    {
      // A second layer raise blocks this popup's own buttons while the request and effects run.
      // Both result branches lower it again.
      TelteLor.InputModule.LayerUp();
      JsonDic jd = new JsonDic();
      yield return BaseServerData.ChangeGuardian(target_guardian.guid, jd);

      if (jd.GetString("result") == "ok")
      {
        is_process_ok = true;

        //show effect
        Effect_BasicParam.AsyncSpawnResult async_result = new Effect_BasicParam.AsyncSpawnResult();
        yield return Effect_BasicParam.Spawn("ui_item_decomposition", TelteLor.Scene.AssetType.Popup, guardian_slot.board.transform, guardian_slot.board.transform, async_result);

        Effect_BasicParam ebp = async_result.effect_result;
        ebp.transform.localPosition = Vector3.zero;
        // A render queue offset of 100 makes the effect draw above the popup's sprites.
        ebp.gameObject.GetComponent<ModifyRenderQueue>().queue_offset = 100;
        ebp.gameObject.GetComponent<ModifyRenderQueue>().Reset();

        // Waits so the decomposition effect can play over the guardian before the slot is emptied.
        yield return new WaitForSeconds(1);

        //empty slot
        ClearSlot();
        //show effect
        Effect_BasicParam.AsyncSpawnResult async_result2 = new Effect_BasicParam.AsyncSpawnResult();
        yield return Effect_BasicParam.Spawn("ui_convert_to_crytial", TelteLor.Scene.AssetType.Popup, icon_effect_pivot, icon_effect_pivot, async_result2);

        Effect_BasicParam ebp2 = async_result2.effect_result;
        // Passing true also collects components on inactive children, so every part of the effect
        // gets the offset.
        ModifyRenderQueue[] array = ebp2.GetComponentsInChildren<ModifyRenderQueue>(true);
        foreach (ModifyRenderQueue m in array)
        {
          m.queue_offset = 100;
          m.Reset();
        }

        yield return new WaitForSeconds(.5f);
        //update crystal
        my_crystal.SetValue(BaseServerData.g_user_data.guardian_point);
        // Other screens showing the crystal total are updated as well; reaching them through
        // instance can create them.
        UI_CrystalShop.instance.txt_my_crystal.SetValue(BaseServerData.g_user_data.guardian_point);
        UI_CashSummon.instance.txt_crystal_point.SetValue(BaseServerData.g_user_data.guardian_point);

        //cleanup guardian selection
        UI_GuardianBoxV2.instance.ClearSelectedGuardian();

        yield return new WaitForSeconds(1);
        TelteLor.InputModule.LayerDown();
        Hide();
      }
      else
      {
        TelteLor.InputModule.LayerDown();
        // The server's result string is passed on as the error key.
        UI_Popup.Spawn_CommonSendReqError(jd.GetString("result"));
      }
    }

    void OnBtnHelp(TelteLor.UI.ButtonControl b)
    {
      UI_ContentsGuide.instance.ShowDirectGuide(ContentIndex.Guardian, 3, 5, 0);
    }

  }
}
