using UnityEngine;
using TelteLor.UI;

namespace GarriNex.Field
{
	/// <summary>
	/// A quest monster's talk in the battle: its lines one by one, a tap for the next; after the
	/// last the battle goes on from that speech step (FieldControl.OnMonsterSpeechEnd).
	/// </summary>
	public class UI_MonsterSpeech : MonoBehaviour
	{
		static UI_MonsterSpeech _instance;

		public TextLabel txt_speech;
		public ButtonControl btn_next;

		protected string[] lines;
		protected int line_index;
		protected int step;

		public static UI_MonsterSpeech instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("field/UI_MonsterSpeech", typeof(GameObject))) as GameObject;
					obj.name = "UI_MonsterSpeech";
					_instance = obj.GetComponent<UI_MonsterSpeech>();
					FieldUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		void InitSingleton()
		{
			btn_next.SetCallback(gameObject, "OnBtnNext");
			gameObject.SetActive(false);
		}

		public void Show(FieldMonster monster, string[] speechs, int m_step)
		{
			lines = speechs;
			step = m_step;
			line_index = 0;
			txt_speech.SetText(lines[0]);
			gameObject.SetActive(true);
		}

		void OnBtnNext(ButtonControl b)
		{
			++line_index;
			if (line_index < lines.Length)
			{
				txt_speech.SetText(lines[line_index]);
				return;
			}
			gameObject.SetActive(false);
			FieldControl.instance.OnMonsterSpeechEnd(step);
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
