using UnityEngine;
using TelteLor.UI;

namespace GarriNex.Effect.UI
{
	/// <summary>
	/// A damage number over a field object: it rises and goes after its life time. Its colour
	/// tells the damage type: a buffed hit, a debuffed one, or a plain one.
	/// </summary>
	public class Damage : MonoBehaviour
	{
		public enum DamageType
		{
			Default,
			Buff,
			Debuff,
		}

		public TextLabel label;
		public float life_time = 1f;
		public float rise_speed = 1f;

		protected float end_time;

		public void Setup(string text, DamageType type)
		{
			label.SetText(text);
			switch (type)
			{
				case DamageType.Buff: label.SetColor(Color.yellow); break;
				case DamageType.Debuff: label.SetColor(Color.gray); break;
				default: label.SetColor(Color.white); break;
			}
			end_time = Time.time + life_time;
		}

		public string GetText()
		{
			return label.text;
		}

		void Update()
		{
			transform.position += Vector3.up * rise_speed * Time.deltaTime;
			if (Time.time >= end_time)
			{
				Destroy(gameObject);
			}
		}
	}
}
