using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// The root of the field's scenery, holding the guardian template the field instantiates.
	/// </summary>
	public class FieldRoot : MonoBehaviour
	{
		public static FieldRoot instance;

		public GameObject pfb_guardian;
	}
}
