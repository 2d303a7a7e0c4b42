using System.Collections;
using UnityEngine;

namespace TelteLor.Patch
{
	/// <summary>
	/// Runs a preview scene (a routine that builds, plays and removes its objects) over the game's
	/// contexts; one preview at a time, a new one stops the one running.
	/// </summary>
	public class SceneLoader : MonoBehaviour
	{
		static SceneLoader instance;

		Coroutine preview;

		public static SceneLoader GetInstance()
		{
			if (instance == null)
			{
				GameObject obj = new GameObject("SceneLoader");
				instance = obj.AddComponent<SceneLoader>();
				DontDestroyOnLoad(obj);
			}
			return instance;
		}

		/// <summary>
		/// The preview runs over the contexts it is given (its routine reads them).
		/// </summary>
		public Coroutine StartPreview(object contexts, IEnumerator routine)
		{
			if (preview != null)
				StopCoroutine(preview);

			preview = StartCoroutine(RunPreview(routine));
			return preview;
		}

		IEnumerator RunPreview(IEnumerator routine)
		{
			yield return StartCoroutine(routine);
			preview = null;
		}
	}
}
