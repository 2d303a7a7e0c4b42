/*
 * A Unity OnGUI sample screen that opens one of four support views by name, opens a web view for a
 * typed URL, or shows a terms alert, and writes each outcome into a text area beside the menu. It
 * starts disabled and trades control with a RENRELIAExample component on the same GameObject: that
 * component turns it on, and Escape or the back button turns it off and hands control back. The
 * alert answers later through onCheckResult, which overwrites the same text that OnGUI draws.
 */
using UnityEngine;
using UnityEngine.UI;

public class RENRELIAUiExample : MonoBehaviour, RENRELIAUtil.RENRELIAAlertViewWithToastTermsCB
{
    /// <summary>
    /// Index into uiViews chosen in the selection grid; the switch in OnGUI maps it to a view name
    /// by position, so both must keep the same order.
    /// </summary>
    private int selectedUiView;
    private Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// Right-hand pane text; each action replaces it rather than appending.
    /// </summary>
    private string textString = string.Empty;
    private string[] uiViews = new string[] { "CS Center", "FAQ", "Notice", "TOAST Event" };
    private string weburl = "http://www.naver.com";

    void Awake()
    {
        // Disabled at start so Update and OnGUI run only after another component enables this one.
        enabled = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Needs a RENRELIAExample on the same GameObject, otherwise GetComponent returns null
            // and this line throws.
            GetComponent<RENRELIAExample>().enabled = true;

            enabled = false;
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
        GUILayout.BeginVertical();

        // Enable to recognize.
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);

            // Dragging a finger scrolls the menu by adding the first touch's vertical movement
            // each frame.
            if (t.phase == TouchPhase.Moved)
            {
                scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
            }
        }

        scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.MinWidth(HSPGUI.MenuWidth));

        // Back to main.
        if (HSPGUI.Button("Back to main"))
        {
            GetComponent<RENRELIAExample>().enabled = true;

            enabled = false;
        }

        GUILayout.Space(10);

        // Launch from favorites.
        GUILayout.BeginVertical("Box");

        selectedUiView = HSPGUI.SelectionGrid(selectedUiView, uiViews, 1, GUILayout.Width(Screen.width / 2));

        if (HSPGUI.Button("Launch UI view"))
        {
            string selectedFavoriteName = null;

            switch (selectedUiView)
            {
                // Index 0 has no case of its own, so it and any out-of-range index open the CS
                // Center view.
                default:
                    selectedFavoriteName = "supports.cscenter";
                    break;
                case 1:
                    selectedFavoriteName = "supports.faq";
                    break;
                case 2:
                    selectedFavoriteName = "supports.notice";
                    break;
                case 3:
                    selectedFavoriteName = "supports.toast.event";
                    break;
            }

            // Launch selected UI view.
            RENRELIAUiUri uri = RENRELIAUiFactory.GetUiUri(selectedFavoriteName);

            if (RENRELIAUiLauncher.GetInstance().Launch(uri))
            {
                textString = string.Format("UI view [{0}] is launched.", selectedFavoriteName);
            }
            else
            {
                textString = string.Format("Failed to launch UI view [{0}].", selectedFavoriteName);
            }
        }

        GUILayout.EndVertical();

        // Launch web view
        GUILayout.BeginVertical("Box");

        HSPGUI.LabelAndTextField("URL", ref weburl);

        if (HSPGUI.Button("Launch web view"))
        {
            // A null or empty URL never reaches the launcher and shows the same message as a
            // failed launch.
            if (!string.IsNullOrEmpty(weburl))
            {
                RENRELIAUiUri uri = RENRELIAUiFactory.GetUiUri("webview");
                uri.SetParameter("_title", "RENRELIA web view");
                uri.SetParameter("weburl", weburl);

                if (RENRELIAUiLauncher.GetInstance().Launch(uri))
                {
                    textString = string.Format("Web view is launched.\n URL : {0}", weburl);
                }
                else
                {
                    textString = "Failed to launch web view.";
                }
            }
            else
            {
                textString = "Failed to launch web view.";
            }
        }

        GUILayout.EndVertical();

        // Launch alert view with Toast terms
        GUILayout.BeginVertical("Box");

        if (HSPGUI.Button("Launch alert view\n with Toast terms"))
        {
            // Passing this instance makes onCheckResult receive the user's choice once the alert
            // closes.
            RENRELIAUtil.AlertViewWithToastTerms(this);
        }

        GUILayout.EndVertical();

        GUILayout.EndScrollView();

        GUILayout.EndVertical();

        ////////////////////////////////////////
        // A dialog area.
        ////////////////////////////////////////
        GUILayout.BeginVertical();

        // Takes half the screen width beside the menu for the output pane.
        Rect textAreaRect = GUILayoutUtility.GetRect(Screen.width / 2, Screen.height);
        
        GUI.TextArea(textAreaRect, textString);

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        // Undoes the settings applied by PresetGUI at the start of OnGUI, so the two calls must
        // stay paired.
        HSPGUI.RestoreGUI();
    }

    public void onCheckResult(bool isAgree)
    {
        textString = RENRELIAExampleUtil.GetDisplayCallbackResult("Is agree?", isAgree, false);
    }
}
