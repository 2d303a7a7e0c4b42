using System.Collections.Generic;

namespace TelteLor
{
	/// <summary>
	/// A dictionary holding a list of values per key, in the order they were added.
	/// </summary>
	public class MultiMap<K, V>
	{
		Dictionary<K, List<V>> dic = new Dictionary<K, List<V>>();

		public void Add(K key, V value)
		{
			List<V> list;
			if(dic.TryGetValue(key, out list) == false)
			{
				list = new List<V>();
				dic.Add(key, list);
			}
			list.Add(value);
		}

		public void Clear()
		{
			dic.Clear();
		}

		public bool TryGetValue(K key, ref List<V> list)
		{
			return dic.TryGetValue(key, out list);
		}

		/// <summary>
		/// The key's list, or null when nothing was added under it.
		/// </summary>
		public List<V> this[K key]
		{
			get
			{
				List<V> list;
				dic.TryGetValue(key, out list);
				return list;
			}
		}
	}
}
