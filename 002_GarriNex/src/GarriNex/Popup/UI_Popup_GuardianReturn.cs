using TelteLor.UI;
using GarriNex.MainUI;

namespace GarriNex.Popup
{
    /// <summary>
    /// The guardian return popup of another version (a guardian given back for its materials): this
    /// version has no return and nothing opens it, so instance stays null. Declared with what the
    /// guardian tutorial's return steps read.
    /// </summary>
    public class UI_Popup_GuardianReturn : PopupPanel
    {
        public static UI_Popup_GuardianReturn instance;

        public UI_Guardian_Item source_slot;
    }
}
