using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The guardian book of another version (its tabs are UI_GuardianBook_Tab): this version has
    /// none and nothing opens it, so instance stays null. Declared with what the guardian
    /// tutorial's evolution steps read.
    /// </summary>
    public class UI_GuardianBook : PopupPanel
    {
        public static UI_GuardianBook instance;

        public Transform tutorial_pivot;
    }
}
