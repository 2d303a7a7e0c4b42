using System.Collections;
using UnityEngine;
using TelteLor.UI;
using A;
using GarriNex.SandBox;

namespace GarriNex.Field
{
	/// <summary>
	/// The quest's script, shown on the field as the quest's fight begins: its lines one by one
	/// beside the quest monster's icon, a tap for the next; after the last the battle goes on
	/// (FieldControl.End_QuestScript).
	/// </summary>
	public class UI_QuestScript : MonoBehaviour
	{
		static UI_QuestScript _instance;

		public TextLabel txt_script;
		public MeshSprite icon_speaker;
		public ButtonControl btn_next;

		protected bool next;

		public static UI_QuestScript instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("field/UI_QuestScript", typeof(GameObject))) as GameObject;
					obj.name = "UI_QuestScript";
					_instance = obj.GetComponent<UI_QuestScript>();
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

		/// <summary>
		/// Runs on AppControl, so it ends even if this screen's field is left; the battle goes on
		/// only while its field is there.
		/// </summary>
		public IEnumerator ProcessQuestScript(MainQuest quest_data, FieldMonster speaker)
		{
			RefMonster.RefMonster_Record monster = speaker.GetBattleMonsterInfo().GetREFMonster();
			if (monster != null)
			{
				icon_speaker.SetTexture(monster.icon_image, TelteLor.Scene.AssetType.Resources);
			}
			gameObject.SetActive(true);
			foreach (string line in quest_data.quest_ref_data._scripts)
			{
				txt_script.SetText(line);
				next = false;
				while (!next && this != null)
				{
					yield return null;
				}
			}
			if (this != null)
			{
				gameObject.SetActive(false);
			}
			if (FieldControl.instance != null)
			{
				FieldControl.instance.End_QuestScript();
			}
		}

		void OnBtnNext(ButtonControl b)
		{
			next = true;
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
