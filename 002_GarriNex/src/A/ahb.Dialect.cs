using System;
using System.Collections;
using TelteLor.MiniJSON;
using UnityEngine;

namespace A
{
	/// <summary>
	/// The client under the names of the second decompiler dialect (GClass163 with its instance
	/// GClass163_0, as UI_DeadV2 and UI_Stage_Achievement read it).
	/// </summary>
	public sealed partial class ahb : MonoBehaviour
	{
		public static ahb GClass163_0 { get { return kxx(); } }
		public agv method_1() { return sws(); }
		public DateTime DateTime_0 { get { return ServerTime; } }
		public IEnumerator method_36(JsonDic result) { return ChargeEnergy(result); }
		public IEnumerator method_156(JsonDic result) { return StageBattleLost(result); }
	}
}
