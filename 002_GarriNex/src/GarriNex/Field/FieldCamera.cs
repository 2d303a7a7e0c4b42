using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// The field's camera: it follows the character it is given (at its offset, easing by the
	/// interpolation speed) while scrolling is enabled; effects over the screen spawn at
	/// effect_ref_pos.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class FieldCamera : MonoBehaviour
	{
		public static FieldCamera instance;

		public Transform effect_ref_pos;
		public Vector3 offset = new Vector3(0f, 3f, -12f);
		public float interpolation_speed = 5f;

		protected FieldPC target_pc;
		protected bool scroll_enable;

		void Awake()
		{
			instance = this;
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		public void SetScrollEnable(bool enable)
		{
			scroll_enable = enable;
		}

		public void SetPC(FieldPC pc)
		{
			target_pc = pc;
		}

		public void SetInterpolationSpeed(float speed)
		{
			interpolation_speed = speed;
		}

		/// <summary>
		/// The follow speed along and across; the camera follows the character along x only, so
		/// the first is the one it takes.
		/// </summary>
		public void SetInterpolationSpeed(float speed, float cross_speed)
		{
			SetInterpolationSpeed(speed);
		}

		void LateUpdate()
		{
			if (scroll_enable == false || target_pc == null)
			{
				return;
			}
			Vector3 dest = new Vector3(target_pc.GetPos().x + offset.x, offset.y, offset.z);
			transform.position = Vector3.Lerp(transform.position, dest, Mathf.Clamp01(interpolation_speed * Time.deltaTime));
		}
	}
}
