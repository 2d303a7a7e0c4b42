using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// Where the monsters of a squad stand: the slots' positions in the field and, once the field
	/// has started, each slot's offset from the character (diff_from_pcs).
	/// </summary>
	public class MonsterFormation : MonoBehaviour
	{
		public Transform[] poses;
		public Vector3[] diff_from_pcs;

		/// <summary>
		/// The offset of formation slot slot_id (from 1); a slot beyond the formation stands at
		/// the last one.
		/// </summary>
		public Vector3 GetDiffPos(int slot_id)
		{
			if (diff_from_pcs == null || diff_from_pcs.Length == 0)
			{
				return Vector3.zero;
			}
			int i = Mathf.Clamp(slot_id - 1, 0, diff_from_pcs.Length - 1);
			return diff_from_pcs[i];
		}
	}
}
