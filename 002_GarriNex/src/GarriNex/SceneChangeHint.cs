/*
 * Names reasons for a scene change, grouped by target: tutorial steps, moves to main or field, and
 * returns to startup. None is zero.
 */
namespace GarriNex
{
    public enum SceneChangeHint
    {
        None,
        Tutorial_Start,
        Tutorial_MoveToField,
        Tutorial_MoveToMain,
        MoveToMain_Square,
        MoveToMain_Event,
        MoveToMain_Map,
        MoveToMain_Login,
        MoveToMain_Challenge,
        MoveToMain_Cinema,
        MoveToMain_Pub,
        MoveToField_Raid,
        MoveToField_Challenge,
        MoveToField_PVP,
        MoveToStartup_Logout,
        MoveToStartup_Cinema,
    }
}
