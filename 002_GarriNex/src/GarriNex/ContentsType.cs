/*
 * Lists kinds of game content and actions, from battles and quests to enhancing, selling,
 * summoning, shop refreshes and energy refills. Values run from zero in declaration order with no
 * explicit numbers, so inserting a member shifts every later value.
 */
namespace GarriNex
{
    public enum ContentsType
    {
        Battle,
        Achievement,
        Quest,
        SoldItem,
        SoldGuardian,
        PostBox,
        EnhanceEquip,
        EnhanceGuardian,
        EnhanceGem,
        ChangeOptionGem,
        MakeSocketGem,
        CashSummon,
        CashSummon_x10,
        ExpandInven,
        ExpandGuardianSlot,
        Speed2x,
        Reforge,
        ReuseFriend,
        GuardianExceed,
        SoldRune,
        CreateSocket,
        EnchantRune,
        GuardianEvolution,
        GuardianGrowth,
        Expedition,
        InstantExpeditionMission,
        InstantExpeditionMaintenance,
        ResetSkill,
        GoblinShop,
        RefreshGoblinShop,
        Purchase,
        SubQuest,
        PvP,
        PremiumShop,
        Combine,
        Evolve,
        Extract,
        OpenChest,
        RefillEnergy,
        FillEntranceCount,
        RefillVipEnergy,
        ExchangeGoblinShop,
    }
}
