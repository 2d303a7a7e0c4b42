using UnityEngine;

namespace GarriNex
{
	/// <summary>
	/// Sizes a model's particles with the model: particles don't follow the scale of the objects
	/// above them, so each system's start size is its own times the model's world scale.
	/// </summary>
	public class ModelParticlesScale : MonoBehaviour
	{
		ParticleSystem[] systems;
		float[] base_sizes;

		public void UpdateScale()
		{
			if (systems == null)
			{
				systems = GetComponentsInChildren<ParticleSystem>(true);
				base_sizes = new float[systems.Length];
				for (int i = 0; i < systems.Length; ++i)
				{
					base_sizes[i] = systems[i].startSize;
				}
			}
			for (int i = 0; i < systems.Length; ++i)
			{
				systems[i].startSize = base_sizes[i] * transform.lossyScale.x;
			}
		}
	}
}
