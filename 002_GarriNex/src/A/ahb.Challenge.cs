using System.Collections;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// Entering the challenge mode's map: the first step of its battle.
	/// </summary>
	public sealed partial class ahb
	{
		public IEnumerator kyq(RefMap.RefMap_Record map, JsonDic result)
		{
			return this.StartChallengeStep1(this.kxm.suf().ryx(), result);
		}
	}
}
