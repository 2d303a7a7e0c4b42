using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The character's condition on the HUD: its level, hp and exp. A screen that changes them
	/// through a request locks it first (UpdateLocked); it then waits for the answer to reach the
	/// character (its inventory's revision moves), shows the new values and unlocks.
	/// </summary>
	public class UI_Condition : MonoBehaviour
	{
		static UI_Condition _instance;
		public static UI_Condition instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Condition", typeof(GameObject)));
					obj.name = "UI_Condition";
					_instance = obj.GetComponent<UI_Condition>();
					MainUI_AttachData.AttachToCamera(_instance);
				}
				return _instance;
			}
		}

		public TextLabel txt_level;
		public TextLabel txt_hp;
		public TextLabel txt_exp;

		bool update_locked;
		int locked_revision;

		public bool UpdateLocked
		{
			get { return update_locked; }
			set
			{
				update_locked = value;
				A.PlayerCharacter pc = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
				locked_revision = pc != null ? pc.GetBag().revision : 0;
			}
		}

		void Update()
		{
			A.PlayerCharacter pc = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			if (pc == null)
			{
				return;
			}
			if (update_locked)
			{
				if (pc.GetBag().revision == locked_revision)
				{
					return;
				}
				update_locked = false;
			}
			txt_level.SetText(pc.GetLevel().ToString());
			txt_hp.SetText(pc.hp.ToString());
			txt_exp.SetText(pc.GetExp().ToString());
		}
	}
}
