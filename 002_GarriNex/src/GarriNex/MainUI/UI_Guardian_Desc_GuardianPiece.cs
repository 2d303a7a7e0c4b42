/*
 * Fills the description panel for a guardian stone item: its name, its quality text and a
 * description whose placeholder receives the count required by the item's making table. Setup
 * fills everything once, while RefreshDesc rebuilds only the description and can run again on its
 * own.
 */
using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;

using Item = A.GameItem;
using GuardianStone = A.GameItem;

namespace GarriNex.MainUI
{
    public class UI_Guardian_Desc_GuardianPiece : UI_Guardian_DescBase 
    {
        public UI_Guardian_Item mat_slot;
        public UI_Guardian_Item ret_slot;
        public MeshSprite ms_star;

        public UI_GuardianBoxV2.StateButton btn_combine;
        public UI_GuardianBoxV2.StateButton btn_sell;
        public UI_GuardianBoxV2.StateButton btn_mat_combine;

        private int have_count;

        /// <summary>
        /// Does nothing when the target slot holds no guardian stone; the quality label is
        /// optional.
        /// </summary>
        public override void Setup()
        {
            var si = desc_target_slot.GetGuardianStone();

            if(si != null)
            {
                txt_name.SetText(si.GetName());

                RefreshDesc();

                if(txt_quality != null)
                {
                    txt_quality.SetText(GuardianStone.GetQualityString(si.GetQuality()));
                }
            }
        }

        public override void RefreshDesc()
        {
            var si = desc_target_slot.GetGuardianStone();
            if(si != null)
            {
                // Soul-stone cards and evolution cards each take require_count from their own
                // making table. Any other subtype, or a missing record, leaves "unknown".
                short cardtype = si.GetSubType();
                string cout_str = "unknown";

                switch(cardtype)
                {
                case (short)Item.GuardianStoneSubType.CARD_SELECT_GUARDIAN_SOUL_STONE:
                    RefGuardianMakingSoulStone.RefGuardianMakingSoulStone_Record gs = RefGuardianMakingSoulStone.GetInstance().Get(si.GetRefId());
                    if(gs != null)
                    {
                        cout_str = gs.require_count.ToString();
                    }
                    break;

                case (short)Item.GuardianStoneSubType.CARD_EVOLUTION_GUARDIAN:
                    RefGuardianMakingEvolvingMaterial.RefGuardianMakingEvolvingMaterial_Record rec = 
                        RefGuardianMakingEvolvingMaterial.GetInstance().Get(si.GetRefId());
                    if(rec != null)
                    {
                        cout_str = rec.require_count.ToString();
                    }
                    break;

                }
                
                // The game text for the stone's ref id acts as a format string, so its {0}
                // receives the count; a require_count of 30 inserts "30".
                txt_desc.SetText(string.Format(RefGameText.GetDesc(si.GetRefId()), cout_str));
            }
        }


    }
}
