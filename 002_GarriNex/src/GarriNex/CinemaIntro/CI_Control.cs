using UnityEngine;

namespace GarriNex.CinemaIntro
{
	/// <summary>
	/// A cinema intro playing over the field (ci_instance while it plays); the field's exit
	/// button skips it.
	/// </summary>
	public class CI_Control : MonoBehaviour
	{
		public static CI_Control ci_instance;

		void Awake()
		{
			ci_instance = this;
		}

		void OnDestroy()
		{
			if (ci_instance == this)
			{
				ci_instance = null;
			}
		}

		/// <summary>
		/// The skip button: the intro ends.
		/// </summary>
		void OnBtnSkip(TelteLor.UI.ButtonControl b)
		{
			Destroy(gameObject);
		}
	}
}
