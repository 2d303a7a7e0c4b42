using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// The field's screens are put under its camera, so they stay in view while it follows the
	/// character.
	/// </summary>
	public static class FieldUI_AttachData
	{
		/// <summary>
		/// How far in front of the camera the screens stand.
		/// </summary>
		public const float UI_DISTANCE = 5f;

		public static void AttachToCamera(Component panel)
		{
			if (FieldCamera.instance == null)
			{
				return;
			}
			Vector3 local = panel.transform.localPosition;
			panel.transform.SetParent(FieldCamera.instance.transform, false);
			panel.transform.localPosition = new Vector3(local.x, local.y, UI_DISTANCE);
		}
	}
}
