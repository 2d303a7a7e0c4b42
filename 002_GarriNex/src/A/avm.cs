using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The user's progress on the stage maps, kept on the session: the trophies won on each,
	/// as the server's stage win last told them.
	/// </summary>
	public sealed class avm : adq
	{
		public sealed class avn
		{
			public int map_ref_id;
			// 획득한 트로피 수
			public int rrx;
		}

		Dictionary<int, avn> maps = new Dictionary<int, avn>();

		// 세션의 스테이지 진행 (StageData.instance)
		public static avm instance
		{
			get { return ahb.kxx().sws().sui(); }
		}

		// 맵 진행 (처음 보는 맵은 트로피 0)
		public avn rrp(int map_ref_id)
		{
			avn progress;
			if (!this.maps.TryGetValue(map_ref_id, out progress))
			{
				progress = new avn();
				progress.map_ref_id = map_ref_id;
				this.maps[map_ref_id] = progress;
			}
			return progress;
		}

		public void rrq(int map_ref_id, int trophy_count)
		{
			this.rrp(map_ref_id).rrx = trophy_count;
			this.revision += 1;
		}
	}
}
