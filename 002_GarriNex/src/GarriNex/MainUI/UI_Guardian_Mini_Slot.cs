/*
 * Shows a compact guardian cell: a fixed mini frame, a hero icon, an optional type frame, and a
 * star sprite whose repeat count is the expression grade. Setup skips all work when given the
 * guardian it already shows. OnPool_Despawn clears that reference, so a recycled cell is rebuilt
 * on its next Setup.
 */
using UnityEngine;

using TelteLor.UI;
using TelteLor;

using li = GarriNex.Effect;


using TelteLor.Scene;

using GarriNex.SandBox;

using Guardian = A.Guardian;
using InventoryItem = A.GameItem;

namespace GarriNex.MainUI
{
    public class UI_Guardian_Mini_Slot : MonoBehaviour
    {
        public MeshSprite board;
        public MeshSprite icon;
        public MeshSprite type_frame;
        public MeshSprite single_star;

        public bool discard_icon = false;

        Guardian guardian = null;
        int revision_id = 0;
        RefGuardian.RefGuardian_Record ref_guardian;

        /// <summary>
        /// The star stays hidden until a Setup finds a reference record for the guardian.
        /// </summary>
        private void Awake()
        {
            if ( single_star != null )
                single_star.gameObject.SetActive( false );
        }

        private void Start()
        {
        }

        private void Update()
        {
            if ( guardian != null )
            {
                if ( revision_id != guardian.revision )
                    revision_id = guardian.revision;
            }
        }

        public void OnPool_Despawn()
        {
            gameObject.SetActive(true);

            if ( icon != null )
            {
                if ( discard_icon )
                    icon.DiscardTexture();
            }

            guardian = null;
        }

        public void Setup(Guardian g)
        {
            // The same Guardian skips the whole setup.
            if ( guardian != null )
            {
                if ( guardian == g )
                    return;
            }

            guardian = g;
            icon.gameObject.SetActive( true );

            if ( type_frame != null )
                type_frame.gameObject.SetActive( true );

            ref_guardian = RefGuardian.GetInstance()._table_data[guardian.GetRefId()];

            if ( ref_guardian != null )
            {
                // The board uses mini frame 1 whatever the guardian's grade is.
                board.SetTexture(InventoryItem.GetMiniFrameResourcePath(1), AssetType.Resources);

                if ( single_star != null )
                {
                    single_star.gameObject.SetActive( true );
                    // The expression grade becomes the repeat count, so grade 4 sets a count of 4.
                    single_star.SetRepeatCount(g.GetExpressionGrade());
                }

                icon.SetTexture(ref_guardian.hero_icon_path, AssetType.Resources);

                if ( type_frame != null )
                    type_frame.SetTexture(Guardian.GetGuardianTypeFrameResourcePath(g.GetGuardianGroup()), AssetType.Resources);
            }
        }

        public Guardian GetGuardian()
        {
            return guardian;
        }
    }
}
