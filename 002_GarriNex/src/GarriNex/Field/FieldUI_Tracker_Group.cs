using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// A group of tracked screen parts and how they align on the screen.
	/// </summary>
	public class FieldUI_Tracker_Group : MonoBehaviour
	{
		public enum AlignType
		{
			None,
			Top,
			Bottom,
		}

		public AlignType align;
	}
}
