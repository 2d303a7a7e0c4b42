using UnityEngine;

namespace TelteLor.Scene
{
	public partial class Pool : MonoBehaviour
	{
		/// <summary>
		/// Copies of a source item are pooled under the source's instance id, the name _CreateNew
		/// gives each copy, so a despawned copy comes back for the same source.
		/// </summary>
		private Transform _Spawn(Transform source_item)
		{
			Transform	root_item			= PrepareItemRoot(source_item.GetInstanceID().ToString());
			Transform	child				= root_item.childCount<=0 ? null : root_item.GetChild(0);

			if (child == null)
			{
				return _CreateNew(source_item);
			}

			return _Reuse(child, root_item);
		}
	}
}
