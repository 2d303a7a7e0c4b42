using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The guardian as the comment board reads it (PaCreatureCollection): its kind, whose board it
	/// is (the guardian id, common to its evolutions), and the board's comments and sorts.
	/// </summary>
	public sealed partial class Guardian
	{
		public enum GuardianCommentSortType
		{
			date,
			like,
		}

		/// <summary>
		/// A comment on a guardian's board as the server gives it: the writer (uid, nickname, level),
		/// the message, its likes and date, and the writer's guardian it is tagged with (0: none).
		/// </summary>
		public class CommentInfo
		{
			public long comment_uid;
			public int user_id;
			public string user_name;
			public int user_level;
			public string message;
			public int like_count;
			public string reg_date;
			public long guardian_uid;
			public int guardian_level;
			public Guardian guardian_info;

			public long comment_id { get { return comment_uid; } }
			public int like { get { return like_count; } }

			public void Parse(JsonDic comment)
			{
				comment_uid = comment.GetLong("comment_uid");
				user_id = comment.GetInt("writer_uid");
				user_name = comment.GetString("nickname");
				user_level = comment.GetInt("user_level");
				message = comment.GetString("message");
				like_count = comment.GetInt("like");
				reg_date = comment.GetString("date");
				guardian_uid = comment.GetLong("guardian_uid");
				guardian_level = comment.GetInt("guardian_level");
				guardian_info = null;
				if (guardian_uid != 0)
				{
					guardian_info = new Guardian();
					guardian_info.guardian_uid = guardian_uid;
					guardian_info.set_fresh(comment.GetInt("guardian_ref_id"), guardian_level, 0);
				}
			}
		}

		/// <summary>
		/// A comment as the board's lists hold it.
		/// </summary>
		public class GuardianUserComment : CommentInfo
		{
		}

		public long java_id
		{
			get { return this.guardian_uid; }
		}

		public RefGuardian.RefGuardian_Record collection_category
		{
			get { return GetRefRecord(); }
		}

		public RefGuardian.RefGuardian_Record GetCreatureData()
		{
			return GetRefRecord();
		}
	}
}
