using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The friend invitation rewards: each for a count of invited friends who installed the game.
	/// </summary>
	public class RefFriendInvitation : RefDataTable
	{
		public Dictionary<int, RefFriendInvitation_Record> table_data = new Dictionary<int, RefFriendInvitation_Record>();

		public static RefFriendInvitation GetInstance()
		{
			return RefData.GetInstance().GetRefTableData("ref_friend_invitation") as RefFriendInvitation;
		}

		public override void StartParse()
		{
			table_data.Clear();
		}

		/// <summary>
		/// The row key is the invitation count.
		/// </summary>
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefFriendInvitation_Record record = new RefFriendInvitation_Record();
			table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The rewards, fewest invitations first.
		/// </summary>
		public List<RefFriendInvitation_Record> GetSortedReawrd()
		{
			List<RefFriendInvitation_Record> list = new List<RefFriendInvitation_Record>(table_data.Values);
			list.Sort(delegate(RefFriendInvitation_Record a, RefFriendInvitation_Record b) { return a.invitation_count.CompareTo(b.invitation_count); });
			return list;
		}

		public class RefFriendInvitation_Record : RefDataRecord
		{
			public int invitation_count;
			public int reward_type;
			public int reward_param1;
			public int reward_param2;
			public int reward_param3;
		}
	}
}
