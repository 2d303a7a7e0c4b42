namespace GarriNex.MainUI
{
	public partial class TA_EnchantItemV2
	{
		/// <summary>
		/// The decomposition guide's steps, in the order it runs them (each ends with ++step).
		/// </summary>
		enum Step
		{
			SelectTarget_Dec1,
			SelectTarget_Dec2,
			SelectDecompButton,
			TouchConfirm_Dec,
			WaitDecompResult,
			TouchResultSlot,
			Touch_popup_Result,
			TouchEquipItem,
			Touch_SocketManage,
			TouchChageState_Btn,
			Touch_SocketChangeConfirm,
			WaitChange,
			WaitChange_End,
			Wait_BackTo_SocketWork,
			Touch_SocketManage2,
			Touch_Enchant,
			Wait_BackTo_Result2,
		}
	}
}
