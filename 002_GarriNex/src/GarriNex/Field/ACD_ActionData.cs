using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// The user's action data for the field: where the character hangs when it appears.
	/// </summary>
	public class ACD_ActionData
	{
		public HangPoint hang_point_111 = new HangPoint();

		public class HangPoint
		{
			public float x;
			public float y;
			public float z;

			public Vector3 ConvPosition()
			{
				return new Vector3(x, y, z);
			}
		}
	}
}
