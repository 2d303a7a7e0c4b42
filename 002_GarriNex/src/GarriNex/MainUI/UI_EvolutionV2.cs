using TelteLor.UI;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The evolution screen of another version (a guardian at its enchant capacity and a guardian
    /// of its grade into its next grade): this version has none and nothing opens it, so instance
    /// stays null. Declared with what the guardian tutorial's evolution steps read.
    /// </summary>
    public abstract class UI_EvolutionV2 : PopupPanel
    {
        public static UI_EvolutionV2 instance;

        public class MaterialSlot
        {
            public UI_Guardian_Item slot;
        }

        public class EvolveTarget
        {
            public int evolution_cost;
        }

        public MaterialSlot matrial_guardian;
        public EvolveTarget evolve_target_guardian;
        public int NeedGold;
        public ButtonControl btn_cancel;
        public ButtonControl btn_evolve;

        public abstract bool IsSkillUpgrade();
    }
}
