using UnityEngine;
using TelteLor.UI;
using TelteLor.Scene;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// A guardian's plate beside its skill icons: its face, and the series and passive buff
	/// effects the skill select screen turns on against a target it restrains.
	/// </summary>
	public class UI_SelectSkill_GuardianInfo : MonoBehaviour
	{
		public MeshSprite face;
		public GameObject effect_series_star;
		public GameObject effect_series_moon;
		public GameObject effect_series_sun;
		public GameObject effect_passive_buff;

		public Guardian guardian;

		public MeshSprite icon { get { return face; } }

		public void Setup(Guardian g)
		{
			guardian = g;
			face.SetTexture("icon/guardian_" + g.ref_id, AssetType.UI);
		}
	}
}
