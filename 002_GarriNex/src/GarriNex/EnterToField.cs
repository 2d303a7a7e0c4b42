using UnityEngine;
using TelteLor.UI;

namespace GarriNex
{
	/// <summary>
	/// The change to the field scene: a loading screen that shows tips while the field is set up
	/// and opens when the field is ready. Scene id 0 is a stage, 1 a challenge, 3 a raid.
	/// </summary>
	public class EnterToField : SceneChanger
	{
		public static EnterToField instance;

		public TextLabel txt_tip;
		public float open_duration = 0.5f;

		public int scene_id;
		public string res_obj;

		/// <summary>
		/// Shows the loading screen, releases the objects of the scene being left and builds the
		/// field from its view, which wakes once named Background (the object the field finds and
		/// hands to the town's change).
		/// </summary>
		public static void Spawn(string res_obj, int scene_id, GameObject[] release_objects, SceneChangeHint hint)
		{
			GameObject go = (GameObject)Instantiate(Resources.Load("ui/EnterToField", typeof(GameObject)));
			go.name = "EnterToField";
			instance = go.GetComponent<EnterToField>();
			instance.hint = hint;
			instance.scene_id = scene_id;
			instance.res_obj = res_obj;
			// The raid is entered with none named (GameServerClient.EnterRaid): the scene being left goes.
			if (release_objects == null)
			{
				release_objects = MainUI.MainControl.instance != null ? MainUI.MainControl.instance.first_pass_release_objects : Field.FieldControl.instance != null ? Field.FieldControl.instance.first_pass_release_objects : null;
			}
			Release(release_objects);
			// A replay's released field gives FieldControl.instance up (its OnDestroy) before the new one takes it.
			if (Field.FieldControl.instance != null)
			{
				DestroyImmediate(Field.FieldControl.instance);
			}
			GameObject field = (GameObject)Instantiate(Resources.Load("field/Field", typeof(GameObject)));
			field.name = "Background";
			field.SetActive(true);
		}

		public void SetText(string text)
		{
			txt_tip.SetText(text);
		}

		/// <summary>
		/// Starts opening onto the field; gives the seconds it takes, after which the loading
		/// screen is hidden.
		/// </summary>
		public float Start_Open()
		{
			Invoke("Close", open_duration);
			return open_duration;
		}

		void Close()
		{
			gameObject.SetActive(false);
		}
	}
}
