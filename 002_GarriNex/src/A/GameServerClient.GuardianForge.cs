using System.Collections;
using TelteLor.MiniJSON;

namespace A
{
	public sealed partial class GameServerClient
	{
		/// <summary>
		/// Makes the recipe's guardian from its pieces and essences for its gold
		/// (make_guardian_req); on "ok" the character's items, the guardians and the user's totals
		/// are the server's.
		/// </summary>
		public IEnumerator MakeGuardian(int recipe_ref_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("recipe_ref_id", recipe_ref_id);
			yield return this.ItemRequest("make_guardian_req", send_msg, arg_recv_info);
			if ("ok" == arg_recv_info.GetString("result"))
			{
				this.ApplyGuardianResponse(arg_recv_info);
			}
		}
	}
}
