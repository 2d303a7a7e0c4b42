using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// Holds the screen parts that follow field objects (condition bars, damage numbers) and
	/// places them where the camera sees their objects. It outlives the field (hidden between
	/// fields), made on first use.
	/// </summary>
	public class FieldUI_Tracker : MonoBehaviour
	{
		static FieldUI_Tracker _instance;

		public static FieldUI_Tracker instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("FieldUI_Tracker");
					_instance = go.AddComponent<FieldUI_Tracker>();
					DontDestroyOnLoad(go);
				}
				return _instance;
			}
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}

		/// <summary>
		/// A new field: the tracker shows, empty.
		/// </summary>
		public void PrepareField()
		{
			gameObject.SetActive(true);
			foreach (Transform child in transform)
			{
				Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// The tracker moves with the camera at once (after the camera jumped).
		/// </summary>
		public static void UpdateNow(Camera cam, Transform cam_tr)
		{
			instance.transform.position = cam_tr.position;
			instance.transform.rotation = cam_tr.rotation;
		}

		void LateUpdate()
		{
			if (FieldCamera.instance != null)
			{
				UpdateNow(FieldCamera.instance.camera, FieldCamera.instance.transform);
			}
		}

		/// <summary>
		/// The root of a group of tracked parts, made on first use.
		/// </summary>
		public Transform GetTrackerGroupRoot(FieldUI_Tracker_Group.AlignType align)
		{
			string group_name = "group_" + align;
			Transform root = transform.Find(group_name);
			if (root == null)
			{
				GameObject go = new GameObject(group_name);
				go.AddComponent<FieldUI_Tracker_Group>().align = align;
				go.transform.SetParent(transform, false);
				root = go.transform;
			}
			return root;
		}
	}
}
