/*
 * Wraps the guardian comment requests of A.GameServerClient as coroutines and keeps the results of
 * the last board load. _GetGuardianBoardInfo fills ret from the server, then refreshes
 * guardian_user_comment, and guardian_user_best_comment as well on page 0. _SendLove patches one
 * stored comment in place. Posting and deleting only forward to the server and leave the stored
 * lists as they are. Callers run each method as a coroutine and read the server's reply from the
 * ret they passed.
 */
using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;

using PaCreatureCollection = A.Guardian;

namespace GarriNex
{
	/// <summary>
	/// The guardian comment board's requests on the game server client, and the comments of the
	/// page last loaded (with the first page's best ones).
	/// </summary>
	public class UserRankingCollection
	{
		/// <summary>
		/// The comments of a page as the server gave them.
		/// </summary>
		public class CommentList
		{
			List<PaCreatureCollection.GuardianUserComment> list = new List<PaCreatureCollection.GuardianUserComment>();

			public List<PaCreatureCollection.GuardianUserComment> GetList()
			{
				// Returns a copy of the list, so callers cannot reorder or shrink the stored page,
				// though the comment objects are shared.
				return new List<PaCreatureCollection.GuardianUserComment>(list);
			}

			public PaCreatureCollection.GuardianUserComment Find(int writer_uid, long comment_uid)
			{
				// Null when no comment on the page has both this writer and this comment uid.
				return list.Find(c => c.user_id == writer_uid && c.comment_uid == comment_uid);
			}

			public void Set(List<object> comments)
			{
				// Cleared first, so a null array leaves the page empty rather than stale.
				list.Clear();
				if (comments == null)
					return;
				// Every element must be a JsonDic; any other element makes this cast throw partway
				// through the list.
				foreach (JsonDic record in comments)
				{
					PaCreatureCollection.GuardianUserComment comment = new PaCreatureCollection.GuardianUserComment();
					comment.Parse(record);
					list.Add(comment);
				}
			}
		}

		static UserRankingCollection _instance = new UserRankingCollection();
		public static UserRankingCollection instance
		{
			get { return _instance; }
		}

		public CommentList guardian_user_comment = new CommentList();
		public CommentList guardian_user_best_comment = new CommentList();

		public IEnumerator _GetGuardianBoardInfo(JsonDic ret, int guardian_id, string lang_code)
		{
			// Loads page 0 sorted by date, which also refreshes the best comments.
			return _GetGuardianBoardInfo(ret, guardian_id, lang_code, 0, PaCreatureCollection.GuardianCommentSortType.date);
		}

		public IEnumerator _GetGuardianBoardInfo(JsonDic ret, int guardian_id, string lang_code, int page, PaCreatureCollection.GuardianCommentSortType sort)
		{
			yield return A.GameServerClient.GetInstance().load_guardian_comment_req(guardian_id, lang_code, page, sort.ToString(), ret);
			guardian_user_comment.Set(ret.GetArray("_comments"));
			// Later pages leave the best list from the last page-0 load.
			if (page == 0)
				guardian_user_best_comment.Set(ret.GetArray("_best_comments"));
		}

		public IEnumerator _SendGuardianComment(JsonDic ret, int guardian_id, string lang_code, long guardian_uid, string message)
		{
			// The stored page keeps its old contents until a board load runs again.
			return A.GameServerClient.GetInstance().post_guardian_comment_req(guardian_id, lang_code, guardian_uid, message, ret);
		}

		public IEnumerator _DeleteComment(JsonDic ret, long comment_uid)
		{
			return A.GameServerClient.GetInstance().delete_guardian_comment_req(comment_uid, ret);
		}

		/// <summary>
		/// A like; the liked comment's record comes back and replaces the one on the page.
		/// </summary>
		public IEnumerator _SendLove(JsonDic ret, int writer_uid, long comment_uid)
		{
			yield return A.GameServerClient.GetInstance().like_guardian_comment_req(writer_uid, comment_uid, ret);
			JsonDic liked = ret.GetDic("_comment");
			PaCreatureCollection.GuardianUserComment comment = guardian_user_comment.Find(writer_uid, comment_uid);
			if (liked != null && comment != null)
				comment.Parse(liked);
		}
	}
}
