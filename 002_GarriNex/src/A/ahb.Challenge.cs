using System.Collections;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// Entering the challenge mode's map (the first step of its battle) and its ranking pages.
	/// </summary>
	public sealed partial class ahb
	{
		public IEnumerator kyq(RefMap.RefMap_Record map, JsonDic result)
		{
			return this.StartChallengeStep1(this.kxm.suf().ryx(), result);
		}

		// 챌린지 랭킹 페이지
		public IEnumerator lae(int challenge_mode_ref_id, int page, JsonDic result)
		{
			return this.GetChallengeRanking(challenge_mode_ref_id, page, result);
		}
	}
}
