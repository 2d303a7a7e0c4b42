using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// On the main camera: the screens are put under it, so they stay in view while the camera
	/// moves over the town.
	/// </summary>
	public class MainUI_AttachData : MonoBehaviour
	{
		static MainUI_AttachData instance;

		/// <summary>
		/// How far in front of the camera the screens stand; a view's own z is kept on top of it.
		/// </summary>
		public float ui_distance = 5f;

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// Under the main camera; made in the field, under the field's camera, so it goes with the
		/// field.
		/// </summary>
		public static void AttachToCamera(Component panel)
		{
			if (instance == null)
			{
				GarriNex.Field.FieldUI_AttachData.AttachToCamera(panel);
				return;
			}
			Vector3 local = panel.transform.localPosition;
			panel.transform.SetParent(instance.transform, false);
			panel.transform.localPosition = new Vector3(local.x, local.y, instance.ui_distance + local.z);
		}
	}
}
