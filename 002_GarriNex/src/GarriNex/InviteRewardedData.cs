namespace GarriNex
{
	/// <summary>
	/// One friend invitation reward taken: the invited friends' count it was for.
	/// </summary>
	public class InviteRewardedData
	{
		public int unlock;
	}
}
