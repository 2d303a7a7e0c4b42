using UnityEngine;
using GarriNex.Effect.UI;
using TelteLor.UI;

namespace GarriNex.Field
{
	/// <summary>
	/// Spawns the numbers and words over field objects (damage, miss, no damage) from the damage
	/// view, under the field's tracker.
	/// </summary>
	public static class UI_Damage
	{
		static GameObject pfb;

		/// <summary>
		/// Loads the view ahead of the first hit.
		/// </summary>
		public static void WarmUp()
		{
			if (pfb == null)
			{
				pfb = Resources.Load("field/UI_Damage", typeof(GameObject)) as GameObject;
			}
		}

		static Damage Make(Vector3 pos, string text, Damage.DamageType type)
		{
			WarmUp();
			GameObject go = Object.Instantiate(pfb) as GameObject;
			go.name = "UI_Damage";
			go.transform.SetParent(FieldUI_Tracker.instance.transform, true);
			go.transform.position = pos;
			Damage d = go.GetComponent<Damage>();
			d.Setup(text, type);
			return d;
		}

		/// <summary>
		/// A damage number of the type (Damage.DamageType) over the object.
		/// </summary>
		public static void Spawn(Transform over, int amount, byte type)
		{
			Make(over.position, amount.ToString(), (Damage.DamageType)type);
		}

		public static void Spawn_Miss(Transform over)
		{
			Make(over.position, MultiLangTable.GetString("BATTLE_MISS"), Damage.DamageType.Default);
		}

		public static void Spawn_NoDamage(Transform over)
		{
			Make(over.position, MultiLangTable.GetString("BATTLE_NO_DAMAGE"), Damage.DamageType.Default);
		}

		/// <summary>
		/// The mark of a skill learned, at a screen position.
		/// </summary>
		public static void Spawn_SkillGarriNex(Vector3 pos)
		{
			Make(pos, MultiLangTable.GetString("SKILL_GARRINEX"), Damage.DamageType.Buff);
		}
	}
}
