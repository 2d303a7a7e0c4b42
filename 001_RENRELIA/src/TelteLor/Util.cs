using UnityEngine;
using System.Collections;

namespace TelteLor
{
	public static class Util
	{
		public static void Swap<T>(ref T a, ref T b)
		{
			T t = a;
			a = b;
			b = t;
		}

		/// <summary>
		/// Moves each channel toward the target by at most max_delta.
		/// </summary>
		public static Color MoveTowards(Color cur, Color target, float max_delta)
		{
			return new Color(Mathf.MoveTowards(cur.r, target.r, max_delta),
			                 Mathf.MoveTowards(cur.g, target.g, max_delta),
			                 Mathf.MoveTowards(cur.b, target.b, max_delta),
			                 Mathf.MoveTowards(cur.a, target.a, max_delta));
		}

		public static void DestroyAllChildren(GameObject go)
		{
			foreach(Transform child in go.transform)
				Object.Destroy(child.gameObject);
		}

		/// <summary>
		/// min inclusive, max exclusive.
		/// </summary>
		public static int IntRandom(int min, int max)
		{
			return Random.Range(min, max);
		}

		/// <summary>
		/// One item at random, or null for an empty list.
		/// </summary>
		public static object RandomSelect(IList list)
		{
			if(list == null || list.Count == 0)
				return null;
			return list[Random.Range(0, list.Count)];
		}
	}
}
