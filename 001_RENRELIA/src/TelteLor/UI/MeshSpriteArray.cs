using UnityEngine;
using System.Collections.Generic;

namespace TelteLor.UI
{
	/// <summary>
	/// A row of copies of one sprite (the stars of a grade): Setup makes count copies of source,
	/// spacing apart and centred on it.
	/// </summary>
	public class MeshSpriteArray : MonoBehaviour
	{
		public MeshSprite source;
		public Vector3 spacing = new Vector3(1, 0, 0);

		[HideInInspector]
		public List<GameObject> list_mesh = new List<GameObject>();

		public void Setup(int count)
		{
			ClearList();
			source.gameObject.SetActive(false);
			for(int i = 0; i < count; i++)
			{
				GameObject go = Instantiate(source.gameObject) as GameObject;
				go.transform.parent = transform;
				go.transform.localPosition = source.transform.localPosition + spacing * (i - (count - 1) * 0.5f);
				go.transform.localScale = source.transform.localScale;
				go.SetActive(true);
				list_mesh.Add(go);
			}
		}

		public void ClearList()
		{
			foreach(GameObject go in list_mesh)
				Destroy(go);
			list_mesh.Clear();
		}
	}
}
