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

		public void Start_Quest()
		{
			GetComponent<Animation>().CrossFade("quest01");
		}

		/// <summary>
		/// The model's bone of that name, at any depth; null when it has none.
		/// </summary>
		public Transform FindChild(string bone_name)
		{
			foreach (Transform t in GetComponentsInChildren<Transform>(true))
			{
				if (t.name == bone_name)
					return t;
			}
			return null;
		}
	}
}
