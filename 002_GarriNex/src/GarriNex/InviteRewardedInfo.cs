using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The friend invitation rewards the account took, each by its count of invited friends
	/// (unlock); the revision counts each load, so the reward screen knows when to look again.
	/// </summary>
	public class InviteRewardedInfo
	{
		public int revision = 0;
		public List<InviteRewardedData> rewarded_list = new List<InviteRewardedData>();

		public void Set(List<object> rewarded)
		{
			rewarded_list.Clear();
			foreach (object o in rewarded)
			{
				InviteRewardedData data = new InviteRewardedData();
				data.unlock = System.Convert.ToInt32(o);
				rewarded_list.Add(data);
			}
			++revision;
		}
	}
}
