using System.Collections;
using UnityEngine;

namespace GarriNex
{
	/// <summary>
	/// A player character's model: the character's data and the animation it plays.
	/// </summary>
	[RequireComponent(typeof(Animation))]
	public partial class PCModel : MonoBehaviour
	{
		public A.PlayerCharacter char_data;

		/// <summary>
		/// A character's model wearing its items, for a viewer; it comes back in result.
		/// </summary>
		public static IEnumerator CreateModel(A.PlayerCharacter pc, TelteLor.Scene.AssetLoadResult result)
		{
			PCModel model = new GameObject("pc_" + pc.class_type).AddComponent<PCModel>();
			model.char_data = pc;
			foreach (A.GameItem item in pc.GetEquipments().GetEquippedBySlot().Values)
			{
				yield return model.StartCoroutine(model.EquipItem(item));
			}
			result.obj_result = model.gameObject;
		}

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
