using System.Collections;
using UnityEngine;

namespace GarriNex
{
	/// <summary>
	/// A guardian's model in the scene (the leader guardian on the Dock, the one a viewer shows):
	/// what the speech bubble follows.
	/// </summary>
	[RequireComponent(typeof(Animation))]
	public class GuardianModel : MonoBehaviour
	{
		/// <summary>
		/// The guardian's model (model/guardian_&lt;ref id&gt;) for a viewer; it comes back in
		/// result.
		/// </summary>
		public static IEnumerator CreateModel(A.Guardian guardian, TelteLor.Scene.AssetLoadResult result)
		{
			GameObject model = (GameObject)Instantiate(Resources.Load("model/guardian_" + guardian.ref_id, typeof(GameObject)));
			model.AddComponent<GuardianModel>();
			model.SetActive(true);
			yield return null;
			result.obj_result = model;
		}

		public void Start_Stand()
		{
			GetComponent<Animation>().CrossFade("stand01");
		}
	}
}
