namespace GarriNex.SandBox
{
	/// <summary>
	/// The kinds of guild buff (RefGuildBuff's buff_type).
	/// </summary>
	public enum eGuildBuffType
	{
		ReduceEnergyForPlayStage = 1,
		EquipEnchantCostDiscount = 4,
		EnchantCostDiscount = 5,
	}
}
