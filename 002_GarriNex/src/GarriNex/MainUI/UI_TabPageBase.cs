using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A page of a tabbed screen. Show opens it (init: afresh); between StartShow and EndShow it
	/// is loading what it shows; Clear empties it.
	/// </summary>
	public class UI_TabPageBase : MonoBehaviour
	{
		public bool is_loading;

		public virtual void Awake()
		{
		}

		public virtual void Update()
		{
		}

		public virtual void Show(bool init)
		{
			gameObject.SetActive(true);
			StartShow();
		}

		public virtual void Hide()
		{
			gameObject.SetActive(false);
		}

		public virtual void Clear()
		{
		}

		public void StartShow()
		{
			is_loading = true;
		}

		public void EndShow()
		{
			is_loading = false;
		}
	}
}
