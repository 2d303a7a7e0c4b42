using UnityEngine;

namespace GarriNex
{
	/// <summary>
	/// A player character's model: the character's data and the animation it plays.
	/// </summary>
	[RequireComponent(typeof(Animation))]
	public partial class PCModel : MonoBehaviour
	{
		public A.atj char_data;

		public void Start_Stand()
		{
			GetComponent<Animation>().CrossFade("stand01");
		}
	}
}
