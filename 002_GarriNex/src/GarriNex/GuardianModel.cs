using UnityEngine;

namespace GarriNex
{
	/// <summary>
	/// A guardian's model in the scene (the leader guardian on the Dock): what the speech bubble
	/// follows.
	/// </summary>
	public class GuardianModel : MonoBehaviour
	{
	}
}
