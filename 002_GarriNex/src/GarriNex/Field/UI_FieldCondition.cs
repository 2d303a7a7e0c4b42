/*
 * Shows the HP and shield of a field character and toggles a help tip. Create loads the prefab
 * field/<view>, attaches it to the camera and runs InitSingleton, which wires the help button and
 * starts the panel hidden. Show displays it, and Refresh, run from Show and every Update, reads
 * the character from GetTarget, which a subclass overrides to watch another character.
 */
using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The character's condition on the field: its HP and shield, and the help button with its
	/// tip.
	/// </summary>
	public class UI_FieldCondition : MonoBehaviour
	{
		static UI_FieldCondition _instance;

		public TextLabel hp_value_new_2;
		public TextLabel shield_value_new_2;
		public ButtonControl btn_help;
		public Transform help_tip_root;
		public Transform help_tip_tutorial_pivot;

		public static UI_FieldCondition instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Create<UI_FieldCondition>("UI_FieldCondition");
				}
				return _instance;
			}
		}

		/// <summary>
		/// Create is generic so a subclass reuses the same loading and setup with its own prefab
		/// name and component type.
		/// </summary>
		protected static T Create<T>(string view) where T : UI_FieldCondition
		{
			GameObject obj = GameObject.Instantiate(Resources.Load("field/" + view, typeof(GameObject))) as GameObject;
			obj.name = view;
			T c = obj.GetComponent<T>();
			FieldUI_AttachData.AttachToCamera(c);
			c.InitSingleton();
			return c;
		}

		public virtual void InitSingleton()
		{
			btn_help.SetCallback(gameObject, "OnBtnHelp");
			help_tip_root.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}

		protected virtual FieldPC GetTarget()
		{
			return FieldControl.instance != null ? FieldControl.instance.GetPC() : null;
		}

		public void Show()
		{
			gameObject.SetActive(true);
			Refresh();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		void OnBtnHelp(ButtonControl b)
		{
			help_tip_root.gameObject.SetActive(!help_tip_root.gameObject.activeSelf);
		}

		void Refresh()
		{
			FieldPC pc = GetTarget();
			// With no field control, no character or no char_data, the labels keep their last
			// text.
			if (pc == null || pc.char_data == null)
			{
				return;
			}
			PlayerCharacter data = pc.char_data;
			hp_value_new_2.SetText(string.Format("{0}/{1}", data.GetCurHp(), data.max_hp));
			shield_value_new_2.SetText(string.Format("{0}/{1}", data.get___n4a64a107f0cb32536e5bce6c(), data.max_shield));
		}

		void Update()
		{
			Refresh();
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
