using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// The root of the field's scenery: the guardian template the field instantiates and the
	/// field's camera.
	/// </summary>
	public class FieldRoot : MonoBehaviour
	{
		public static FieldRoot instance;

		public GameObject pfb_guardian;
		public FieldCamera field_camera;
	}
}
