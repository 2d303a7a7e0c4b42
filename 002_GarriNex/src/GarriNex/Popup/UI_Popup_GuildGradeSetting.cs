/*
 * Edits one guild grade's name and permission checkboxes. Show reads the grade's current name and
 * permission bit flag from GuildData_Loader, then ticks one CheckButton per bit. Editing is
 * enabled only when the viewer is guild leader and the grade being edited is not the leader grade.
 * Update turns taps on the name field into an editor input control or the device touch keyboard
 * and copies typed text back into the label. OnApply rebuilds the flag from the checkboxes and
 * skips the server call when nothing changed or the viewer isn't leader. On success it refreshes
 * guild data and sends ChangeApplied to the object set through SetGradeModifyChangeCallback.
 */
using UnityEngine;
using System.Collections;
using TelteLor.UI;
using TelteLor.MiniJSON;
using System.Collections.Generic;
using GarriNex.MainUI;

namespace GarriNex.Popup
{
  public class UI_Popup_GuildGradeSetting : TelteLor.UI.PopupPanel
  {
    // 이름 인풋 관련
    public TextInputControl input_ctrl;
    public TextLabel txt_search_name;
    public Collider col_input;
    private int input_ctrl_rev;

    // 권한 체크
    int myGrade = 0;

    /// <summary>
    /// One permission toggle: Check is the check mark's active state. comfire_action_flag_index is
    /// the bit this toggle controls, and -1 means the toggle has no bit and is hidden.
    /// </summary>
    [System.Serializable]
    public class CheckButton
    {
      public ButtonControl btn;
      public TextLabel label;
      public MeshSprite check;
      public int comfire_action_flag_index;

      [HideInInspector]
      public Color enable_color;
      [HideInInspector]
      public Color disable_color;

      public bool Check
      {
        get { return check.gameObject.activeSelf; }
        set { check.gameObject.SetActive(value); }
      }

      public bool btn_enable
      {
        get { return btn.btn_enable; }
        // Disabling also swaps the check mark to a grayscale shader and turns the label gray;
        // enabling restores the basic shader and white.
        set
        {
          btn.btn_enable = value;
          if (btn.btn_enable)
          {
            check.SetShader(Shader.Find("DSCommon/UI/Basic"));
            label.SetColor(Color.white); 
          }
          else
          {
            check.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
            label.SetColor(Color.gray);
          }

        }
      }

      public bool active
      {
        get { return btn.gameObject.activeSelf; }
        set { btn.gameObject.SetActive(value); }
      }

      public void SetCallback(GameObject obj, string callback)
      {
        btn.SetCallback(obj, callback);
      }
    }

    public CheckButton[] check_rights;

    public ButtonControl btn_accept;
    public ButtonControl btn_cancel;

    public Transform tr_loading;

    public Color enable_item_color;
    public Color disable_item_color;

    int current_grade = 0;
    string org_grade_name = string.Empty;
    long org_comfirmed_flag = 0;

    GameObject modify_callback_target;

    static UI_Popup_GuildGradeSetting _instance = null;

    public static UI_Popup_GuildGradeSetting instance
    {
      get
      {
        if (_instance == null)
        {
          GameObject ui = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_GuildGradeSetting", typeof(GameObject)));
          _instance = ui.GetComponent<UI_Popup_GuildGradeSetting>();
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

    public void SetGradeModifyChangeCallback(GameObject obj)
    {
      modify_callback_target = obj;
    }

    /// <summary>
    /// Linear search over check_rights; returns null for a button that isn't in the array.
    /// </summary>
    CheckButton FindMatchedIndex(ButtonControl b)
    {
      foreach (CheckButton cb in check_rights)
      {
        if (cb.btn == b)
          return cb;
      }

      return null;
    }

    void InitSingleton()
    {
      _instance = this;

      foreach (CheckButton cb in check_rights)
      {
        cb.SetCallback(gameObject, "OnCheck");
      }

      btn_accept.SetCallback(gameObject, "OnApply");
      btn_cancel.SetCallback(gameObject, "OnCancel");

      tr_loading.gameObject.SetActive(false);

      foreach(CheckButton cb in check_rights)
      {
        cb.enable_color = enable_item_color;
        cb.disable_color = disable_item_color;
      }

      // The edit control stays hidden and the label shows the name until the field is tapped.
      input_ctrl.gameObject.SetActive(false);

      gameObject.SetActive(false);
    }

    void OnCheck(ButtonControl b)
    {
      CheckButton cb = FindMatchedIndex(b);
      cb.Check = !cb.Check;
    }

    /// <summary>
    /// Builds the permission flag from checked entries. For example, checked entries with indexes 0
    /// and 3 give 1 | 8 = 9. The index is masked to 0–31 so the shift stays within an int.
    /// </summary>
    int MakeCurrentFlag()
    {
      int flag = 0;

      foreach (CheckButton cb in check_rights)
      {
        if (cb.comfire_action_flag_index == -1)
          continue;
        if (cb.Check)
          flag |= (1 << (cb.comfire_action_flag_index & 0x1f));
      }
      return flag;
    }

    /// <summary>
    /// Checks run in this order: viewer rank, then no change, then empty name, and only then the
    /// server request. A non-leader pressing apply just closes the popup.
    /// </summary>
    IEnumerator OnApply(ButtonControl b)
    {
      // 현재 플래그
      int currentFlag = MakeCurrentFlag();

      // 이름
      string name = txt_search_name.text;
      name = name.Trim();

      // my grade가 member이면 끝
      if (GuildData_Loader.instance.GetMyGrade() != Const_Grade.GUILD_GRADE_LEADER)
      {
        Hide();
        yield break;
      }

      // 변경사항이 없음
      if (org_comfirmed_flag == currentFlag && org_grade_name == name)
      {
        Hide();
        yield break;
      }

      // 이름이 비어서는 안됨
      if (string.IsNullOrEmpty(name))
      {
        UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("불가능한 등급명"));
        yield break;
      }

      // Input is blocked and the loading marker is shown while the update request is pending.
      TelteLor.InputModule.LayerUp();

      // 로딩 표시
      tr_loading.gameObject.SetActive(true);

      JsonDic jd = new JsonDic();
      yield return BaseServerData.UpdateGradeInfo(jd, current_grade, name, currentFlag);

      TelteLor.InputModule.LayerDown();

      tr_loading.gameObject.SetActive(false);

      if (jd.GetString("result") == "ok")
      {
        // Rebuilds the locally held grade info and marks the permission load job as updated.
        GarriNex.MainUI.GuildData_Loader.instance.BuildGuildGradeInfo();
        GarriNex.MainUI.GuildData_Loader.instance.SetPollingUpdated(GarriNex.MainUI.GuildData_Loader.JobType.load_guild_permission);
        Hide();

        if (modify_callback_target != null)
          modify_callback_target.SendMessage("ChangeApplied");
      }
      else
      {
        UI_Popup.Spawn_CommonSendReqError(jd.GetString("result"));
      }
    }

    void OnCancel(ButtonControl b)
    {
      Hide();
    }

    Vector2 touchstart;

    /// <summary>
    /// A two-state tap detector. While touch_down is false, it waits for a touch-down whose hit
    /// collider is col_input. After that, the next touch-up decides whether to open text entry.
    /// </summary>
    void ProcessInput()
    {
      // 버튼 입력되었나?
      if (touch_down == false)
      {
        // 터치인풋이 있는가?
        TelteLor.TouchData td = TelteLor.InputModule.SingleTouchDown();
        if (td != null)
        {
          // 입력 표시 버튼 위에서 업다운되었나?
          Collider collider = TelteLor.InputModule.HitCollider(td.pos);
          if (collider == col_input)
          {
            // 버튼 입력 시작함.
            touchstart = td.pos;
            touch_down = true;
          }
        }
      }
      else
      {
        TelteLor.TouchData td = TelteLor.InputModule.SingleTouchUp();
        if (td != null)
        {
          Vector2 diff = touchstart - td.pos;
          // A release that moved less than Screen.width / 10 / aspect counts as a tap. At
          // 1920x1080 (aspect about 1.78) the limit is about 108 pixels; a longer move is treated
          // as a drag and resets touch_down.
          if (diff.magnitude < Screen.width / 10f / Camera.main.aspect)
          {

            // 키보드 생성
            if (Application.isEditor)
            {
              input_ctrl.gameObject.SetActive(true);
              txt_search_name.gameObject.SetActive(false);

              input_ctrl.SetText(txt_search_name.text);
              input_ctrl.SetFocus();
            }
            else
            {
              keyboard = TouchScreenKeyboard.Open(txt_search_name.text);
            }
          }
          else
          {
            touch_down = false;
          }
        }
      }

      if (Application.isEditor)
      {
        if (input_ctrl.gameObject.activeSelf)
        {
          // Text is copied to the label only when the control's revision changes, not every frame.
          if (input_ctrl_rev != input_ctrl.LabelRevision)
          {
            input_ctrl_rev = input_ctrl.LabelRevision;
            txt_search_name.SetText(input_ctrl.GetText());
          }
          if (touch_down == false)
          {
            txt_search_name.gameObject.SetActive(true);
            input_ctrl.gameObject.SetActive(false);
            touch_down = false;
          }
        }
      }
      else
      {
        if (keyboard != null)
        {
          if (keyboard.wasCanceled == true)
            keyboard = null;
          else if (keyboard.done == true)
          {
            string return_text = keyboard.text;
            // Typed text is cut to input_ctrl.max_length before it reaches the label. Cancelling
            // keeps whatever was already mirrored, and Done copies the final text.
            if (return_text.Length > input_ctrl.max_length)
              return_text = return_text.Substring(0, input_ctrl.max_length);
            txt_search_name.SetText(return_text);
            keyboard = null;
          }
          else
          {
            string return_text = keyboard.text;
            if (return_text.Length > input_ctrl.max_length)
              return_text = return_text.Substring(0, input_ctrl.max_length);
            txt_search_name.SetText(return_text);
          }
        }
      }
    }

    bool touch_down = false;
    TouchScreenKeyboard keyboard = null;

    override public void Update()
    {
      base.Update();
      // Input is processed only while this popup's layer is the active one.
      if (btn_accept.input_layer != TelteLor.InputModule.layer)
        return;

      ProcessInput();
    }

    void OnFadeEnd(bool is_fade_out)
    {
      if (is_fade_out)
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fading in raises the input layer and fading out lowers it, so Hide restores the layer
    /// through FadeOut.
    /// </summary>
    public override void FadeIn()
    {
      base.FadeIn();
      TelteLor.InputModule.LayerUp();
    }

    public override void FadeOut()
    {
      base.FadeOut();
      TelteLor.InputModule.LayerDown();
    }

    public void Show(int grade)
    {
      myGrade = GuildData_Loader.instance.GetMyGrade();

      // Calling Show while the popup is already visible does nothing, so edits in progress aren't
      // overwritten.
      if (gameObject.activeSelf == false)
      {
        gameObject.SetActive(true);
        FadeIn();
        TelteLor.UI.BaseControl.SetInputLayer(this.transform, TelteLor.InputModule.layer);

        // 등급명
        current_grade = grade;
        org_grade_name = GuildData_Loader.instance.GetGradeName(current_grade);
        txt_search_name.SetText(org_grade_name);

        // 권한 플래그
        org_comfirmed_flag = GuildData_Loader.instance.GetGradePermission(current_grade);
        SetupGuildRight(org_comfirmed_flag);
      }
    }
    
    public void Hide()
    {
      FadeOut();
    }

    void SetupGuildRight(long flag)
    {
      // 마스터인 경우 변경 가능
      col_input.enabled = (myGrade == Const_Grade.GUILD_GRADE_LEADER);

      // 체크 박스 초기화
      foreach (CheckButton cb in check_rights)
      {
        if (cb.comfire_action_flag_index == -1)
        {
          cb.active = false;
          continue;
        }
        // The leader grade shows every box ticked whatever its stored flag.
        cb.Check = ((flag & (1 << cb.comfire_action_flag_index)) != 0 || current_grade == Const_Grade.GUILD_GRADE_LEADER);

        // Boxes are locked when the grade being edited is the leader grade or when the viewer is
        // not leader.
        if (current_grade == Const_Grade.GUILD_GRADE_LEADER || myGrade != Const_Grade.GUILD_GRADE_LEADER)
        {
          cb.btn_enable = false;
        }
        else
        {
          cb.btn_enable = true;
        }
      }
    }
  }
}
