/*
 * When fired, unparents target_object and keeps its old parent. A pool despawn reattaches it, and
 * destroy in play mode also destroys it, since a detached object no longer goes with this
 * hierarchy.
 */
using UnityEngine;

namespace GarriNex.Effect
{
	public class Effect_Detach : Effect_EventBase
	{
		public Transform target_object;
		
		private Transform parent_backup;
		
		public override void FireNow()
		{
			if(target_object != null)
			{	
				parent_backup = target_object.parent;
				target_object.parent = null;
			}
		}
		
		private void OnPool_Despawn()
		{
			if(target_object != null && parent_backup != null)
			{
				target_object.parent = parent_backup;
			}
		}
		
		private void OnDestroy()
		{
			if(Application.isPlaying == true)
			{
				if(target_object != null)
				{
					Destroy(target_object.gameObject);
				}
			}
		}
	}
}
