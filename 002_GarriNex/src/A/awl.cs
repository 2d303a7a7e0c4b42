using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The user's challenge mode (agv.suf()), over the challenge info the server gave: its ref
	/// id, its map and the turns a fight of it gives.
	/// </summary>
	public sealed class awl
	{
		private JsonDic challenge_info;

		public awl(JsonDic challenge_info)
		{
			this.challenge_info = challenge_info;
		}

		// 챌린지 모드 ref id
		public int ryx()
		{
			return this.challenge_info.GetInt("challenge_mode_ref_id");
		}

		// 챌린지 맵
		public RefMap.RefMap_Record ryw()
		{
			return RefMap.GetInstance().GetMap(this.challenge_info.GetInt("map_ref_id"));
		}

		// 한 번의 전투에 주어지는 턴 수
		public int rzc()
		{
			return this.challenge_info.GetInt("turns");
		}
	}
}
