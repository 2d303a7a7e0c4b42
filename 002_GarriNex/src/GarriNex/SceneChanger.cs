using UnityEngine;

namespace GarriNex
{
	/// <summary>
	/// A scene change: the object outlives the scene it leaves and tells the next scene's control
	/// why it was entered (hint). The latest one is base_instance.
	/// </summary>
	public class SceneChanger : MonoBehaviour
	{
		public static SceneChanger base_instance;

		public SceneChangeHint hint;

		protected virtual void Awake()
		{
			if (base_instance != null && base_instance != this)
			{
				Destroy(base_instance.gameObject);
			}
			base_instance = this;
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// Releases the objects of the scene being left, gone from the next scene's sight at once;
		/// null entries and a null array are skipped.
		/// </summary>
		protected static void Release(GameObject[] release_objects)
		{
			if (release_objects == null)
			{
				return;
			}
			foreach (GameObject go in release_objects)
			{
				if (go != null)
				{
					go.SetActive(false);
					Destroy(go);
				}
			}
		}
	}
}
