/*
 * Guardians use their own root transform as the head anchor, so head-attached effects sit at the
 * root.
 */
using UnityEngine;
using A;
using GarriNex.Field;

namespace GarriNex
{
namespace Field
{
	public class FieldStatusEffectManager_Guardian : FieldStatusEffectManager
	{
		public override void Start()
		{
			base.Start();
			
			status_head_dummy = transform;
		}
	
		public override void Update()
		{
			base.Update();
		}
	}
}
}
