using UnityEngine;

/// <summary>
/// The RENRELIA samples' GUI helper: the layout controls they share, with the font sized for the
/// phone's screen while a sample draws and the caller's sizes put back after.
/// </summary>
public static class HSPGUI
{
    private static int[] savedFontSizes;

    /// <summary>
    /// The menu column takes half the screen; the result panel beside it takes the other half.
    /// </summary>
    public static float MenuWidth
    {
        get { return Screen.width / 2; }
    }

    private static GUIStyle[] Styles()
    {
        return new GUIStyle[] { GUI.skin.button, GUI.skin.label, GUI.skin.textField, GUI.skin.textArea };
    }

    /// <summary>
    /// Call first in OnGUI: one line of text is a thirtieth of the screen's height.
    /// </summary>
    public static void PresetGUI()
    {
        GUIStyle[] styles = Styles();
        savedFontSizes = new int[styles.Length];

        for (int i = 0; i < styles.Length; i++)
        {
            savedFontSizes[i] = styles[i].fontSize;
            styles[i].fontSize = Screen.height / 30;
        }
    }

    /// <summary>
    /// Call last in OnGUI, after a PresetGUI.
    /// </summary>
    public static void RestoreGUI()
    {
        GUIStyle[] styles = Styles();

        for (int i = 0; i < styles.Length; i++)
        {
            styles[i].fontSize = savedFontSizes[i];
        }
    }

    public static bool Button(string text)
    {
        return GUILayout.Button(text);
    }

    public static int SelectionGrid(int selected, string[] texts, int xCount, GUILayoutOption option)
    {
        return GUILayout.SelectionGrid(selected, texts, xCount, option);
    }

    /// <summary>
    /// The label with its text field on one row; the edited text is written back.
    /// </summary>
    public static void LabelAndTextField(string label, ref string text)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(label);
        text = GUILayout.TextField(text);
        GUILayout.EndHorizontal();
    }
}
