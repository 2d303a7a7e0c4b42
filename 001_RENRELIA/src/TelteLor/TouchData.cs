using UnityEngine;

namespace TelteLor
{
	/// <summary>
	/// One touch (or the mouse) in top-left-origin screen pixels, as InputModule.InputToScreen
	/// gives them.
	/// </summary>
	public class TouchData
	{
		public Vector2 pos;

		public TouchData()
		{
		}

		public TouchData(Vector3 mouse_position)
		{
			pos = InputModule.InputToScreen(mouse_position);
		}

		public TouchData(Touch t)
		{
			Set(t);
		}

		public void Set(Touch t)
		{
			pos = InputModule.InputToScreen(t.position);
		}

		public void Set(TouchData t)
		{
			pos = t.pos;
		}

		/// <summary>
		/// pos taken as a bottom-left screen point at depth z: the y is mirrored, so a finger moving
		/// up the screen gives a point moving down, as the scroll boards' drag deltas expect.
		/// </summary>
		public Vector3 ToWorldPoint(float z)
		{
			return Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, z));
		}

		/// <summary>
		/// The world point under the touch at depth z.
		/// </summary>
		public Vector3 ToWorldPoint_InvY(float z)
		{
			return Camera.main.ScreenToWorldPoint(new Vector3(pos.x, Screen.height - pos.y, z));
		}
	}
}
