/*
 * A tab button that switches its background texture and title color between a selected and an
 * unselected look when SetSelect is called.
 */
using UnityEngine;

namespace GarriNex.MainUI
{
    /////////////////////////////////////////////////////////////////////////
    public class UI_GuardianBook_Tab : TelteLor.UI.ButtonControl
    {
        // Components
        public TelteLor.UI.FrameBoard image = null;
        /// <summary>
        /// This array needs at least two entries: element 0 is the selected background and element
        /// 1 is the unselected one.
        /// </summary>
        public Texture[] texs;
        public int index;
        public TelteLor.UI.TextLabel title = null;

        /////////////////////////////////////////////////////////////////////
        public UI_GuardianBook_Tab() { }
        /////////////////////////////////////////////////////////////////////
        public void SetSelect(bool b)
        {
            if(b)
            {
                image.SetTexture(texs[0]);
                title.SetColor(Color.white);
            }
            else
            {
                image.SetTexture(texs[1]);
                // An unselected title gets this fixed RGB tint instead of white.
                title.SetColor(new Color(0.3921f, 0.3294f, 0.3215f));
            }
        }
    }
}
