/*
 * Names UI actions for tips, with explicit values grouped by tens. Only nothing is zero, and
 * open_package_item follows enter_battle at 51.
 */
namespace GarriNex.SandBox
{
    public enum UIProcessTip
    {
        nothing,
        open_howtostrong = 1,

        open_survey = 10,

        open_shop = 20,

        open_quest = 30,

        open_expedition = 40,
        open_guardian = 41,
        open_skillbox = 42,
        open_book = 43,
        open_enchant = 44,
        open_mailbox = 45,

        open_inventory = 46,
        open_pvp = 47,
        open_challenge = 48,
        open_map = 49,
        enter_battle = 50,

        open_package_item = 51,
    }
}
