using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A worn rune's description: its name, its type (shown for a guardian of a type group) and
	/// its effect.
	/// </summary>
	public class UI_Equip_RuneDesc : MonoBehaviour
	{
		public TextLabel item_name;
		public TextLabel item_type;
		public TextLabel item_desc;

		[HideInInspector]
		public GameItem rune;

		public void Setup(GameItem r, bool show_type)
		{
			rune = r;
			item_name.SetText(r.GetName());
			item_type.gameObject.SetActive(show_type);
			item_type.SetText(r.GetTypeName());
			item_desc.SetText(string.Format(r.GetParam() ?? string.Empty, r.GetEffectValue()));
		}
	}
}
