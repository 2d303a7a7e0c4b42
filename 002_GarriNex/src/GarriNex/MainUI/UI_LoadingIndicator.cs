using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The spinner a list shows while it waits for the server: the list turns it on and off, and
	/// it turns while it is on.
	/// </summary>
	public class UI_LoadingIndicator : MonoBehaviour
	{
		public float degrees_per_second = 360f;

		void Update()
		{
			transform.Rotate( 0f, 0f, -degrees_per_second * Time.deltaTime );
		}
	}
}
