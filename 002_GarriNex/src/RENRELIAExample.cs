using UnityEngine;

/// <summary>
/// The RENRELIA sample app's main screen: starts the SDK with the plugin controller's settings,
/// logs in, and opens the UI sample (RENRELIAUiExample, on the same object), which hands this
/// screen back when it closes.
/// </summary>
public class RENRELIAExample : MonoBehaviour, RENRELIACore.RENRELIALoginCB
{
    private string textString = string.Empty;

    void Start()
    {
        if (!RENRELIACore.CreateInstance())
        {
            textString = "Failed to initialize RENRELIA SDK.";
        }
    }

    void OnGUI()
    {
        HSPGUI.PresetGUI();

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();

        ////////////////////////////////////////
        // Menus.
        ////////////////////////////////////////
        GUILayout.BeginVertical(GUILayout.MinWidth(HSPGUI.MenuWidth));

        if (HSPGUI.Button("Login"))
        {
            // The answer arrives later through OnLogin.
            RENRELIACore.GetInstance().Login(false, this);
        }

        if (HSPGUI.Button("UI example"))
        {
            GetComponent<RENRELIAUiExample>().enabled = true;

            enabled = false;
        }

        GUILayout.EndVertical();

        ////////////////////////////////////////
        // A dialog area.
        ////////////////////////////////////////
        GUILayout.BeginVertical();

        Rect textAreaRect = GUILayoutUtility.GetRect(Screen.width / 2, Screen.height);

        GUI.TextArea(textAreaRect, textString);

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        HSPGUI.RestoreGUI();
    }

    public void OnLogin(RENRELIAResult result, bool isPlayable)
    {
        if (result.IsSuccess())
        {
            textString = string.Format("Logged in as {0}.\n", RENRELIACore.GetInstance().GetMemberNo()) + RENRELIAExampleUtil.GetDisplayCallbackResult("Is playable?", isPlayable, false);
        }
        else
        {
            textString = "Failed to login.\n" + result;
        }
    }
}
