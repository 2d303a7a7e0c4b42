using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The tutorial: on a scene change that starts a part of it (RefTutorial's start_hint), it
	/// makes that part's actors from the table and runs them one after the other, showing their
	/// tip (a text and a pointer at what to tap). It is active while a part runs.
	/// </summary>
	public class UI_Tutorial : MonoBehaviour
	{
		public TextLabel tip_text;
		public Transform pointer;

		static UI_Tutorial _instance;
		const string NEXT_PART_KEY = "tutorial_next_part";
		List<RefTutorial.RefTutorial_Record> rows = new List<RefTutorial.RefTutorial_Record>();
		int cur_index;
		UI_Tutorial_Actor cur_actor;

		public static UI_Tutorial instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Tutorial", typeof(GameObject)));
					obj.name = "UI_Tutorial";
					_instance = obj.GetComponent<UI_Tutorial>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		void InitSingleton()
		{
			HideTip();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Runs the part the scene change starts, from its first actor; nothing when the table has
		/// none for it.
		/// </summary>
		public void StartTutorial(SceneChangeHint hint)
		{
			// The town after the first part: the part it left for the town's next start (kept on
			// the device).
			if (hint != SceneChangeHint.Tutorial_Start && PlayerPrefs.HasKey(NEXT_PART_KEY))
			{
				hint = (SceneChangeHint)PlayerPrefs.GetInt(NEXT_PART_KEY);
				PlayerPrefs.DeleteKey(NEXT_PART_KEY);
			}
			rows = RefTutorial.GetInstance().GetByStartHint(hint);
			if (rows.Count == 0)
			{
				return;
			}
			if (hint == SceneChangeHint.Tutorial_Start)
			{
				PlayerPrefs.SetInt(NEXT_PART_KEY, (int)SceneChangeHint.Tutorial_MoveToMain);
			}
			gameObject.SetActive(true);
			cur_index = -1;
			NextActor();
		}

		/// <summary>
		/// Runs from the row a screen picked (TutorialManager.StartStep) on to the end of its part.
		/// </summary>
		public void StartTutorial()
		{
			RefTutorial.RefTutorial_Record row = TutorialManager.instance.GetStartRow();
			if (row == null)
			{
				return;
			}
			rows = RefTutorial.GetInstance().GetByStartHint((SceneChangeHint)Enum.Parse(typeof(SceneChangeHint), row.start_hint));
			rows.RemoveAll(r => r.order < row.order);
			gameObject.SetActive(true);
			cur_index = -1;
			NextActor();
		}

		public UI_Tutorial_Actor GetCurrentActor()
		{
			return cur_actor;
		}

		void NextActor()
		{
			cur_actor = null;
			while (cur_actor == null)
			{
				cur_index++;
				if (cur_index >= rows.Count)
				{
					HideTip();
					gameObject.SetActive(false);
					return;
				}
				cur_actor = MakeActor(rows[cur_index]);
			}
			cur_actor.RefreshByTutorialData(rows[cur_index]);
			cur_actor.Start();
			cur_actor.RefreshByTutorialDataAtPost(rows[cur_index]);
		}

		/// <summary>
		/// The row's actor class (in GarriNex.MainUI) made with its arguments (comma separated:
		/// numbers, texts or names of the constructor's enum); null, with an error, when the class
		/// or a constructor of that many arguments is missing.
		/// </summary>
		static UI_Tutorial_Actor MakeActor(RefTutorial.RefTutorial_Record row)
		{
			Type type = typeof(UI_Tutorial_Actor).Assembly.GetType("GarriNex.MainUI." + row.actor);
			string[] args = string.IsNullOrEmpty(row.actor_args) ? new string[0] : row.actor_args.Split(',');
			if (type != null)
			{
				foreach (ConstructorInfo ctor in type.GetConstructors())
				{
					ParameterInfo[] ps = ctor.GetParameters();
					if (ps.Length != args.Length)
					{
						continue;
					}
					object[] values = new object[ps.Length];
					for (int i = 0; i < ps.Length; i++)
					{
						string arg = args[i].Trim();
						Type pt = ps[i].ParameterType;
						values[i] = pt.IsEnum ? Enum.Parse(pt, arg) : pt == typeof(string) ? (object)arg : Convert.ChangeType(arg, pt);
					}
					return (UI_Tutorial_Actor)ctor.Invoke(values);
				}
			}
			Debug.LogError("can't make tutorial actor : " + row.actor + "(" + row.actor_args + ")");
			return null;
		}

		/// <summary>
		/// After the screens' updates of the frame, so an actor sees them as they settled (a list
		/// rebuilt for the screen just opened).
		/// </summary>
		void LateUpdate()
		{
			if (cur_actor == null)
			{
				return;
			}
			if (!cur_actor.IsEnded())
			{
				cur_actor.Update();
			}
			if (cur_actor.IsEnded())
			{
				cur_actor.End(cur_index == rows.Count - 1);
				NextActor();
			}
		}

		/// <summary>
		/// The tip with its text (none: the pointer only) beside the target, the pointer on it.
		/// </summary>
		public void ShowTip(string text, Transform target)
		{
			pointer.gameObject.SetActive(true);
			tip_text.gameObject.SetActive(!string.IsNullOrEmpty(text));
			if (!string.IsNullOrEmpty(text))
			{
				tip_text.SetText(text);
			}
			pointer.position = target.position;
		}

		public void HideTip()
		{
			tip_text.gameObject.SetActive(false);
			pointer.gameObject.SetActive(false);
		}

		/// <summary>
		/// What opens the contents (the level it opens at); empty once they are open.
		/// </summary>
		public static string GetUnlockStageCondition(A.ContentsOpen.Contents contents)
		{
			if (A.ContentsOpen.GetInstance().IsOpen(contents))
			{
				return string.Empty;
			}
			return MultiLangTable.GetString("CONTENTS_OPEN_LEVEL", A.ContentsOpen.GetInstance().GetOpenLevel(contents));
		}

		/// <summary>
		/// A screen's tip (the session's UIProcessTip) as the screen opens or closes: the tip is
		/// the session's, and none hides the tip's balloon.
		/// </summary>
		public void ProcessMsgTrigger(GarriNex.SandBox.UIProcessTip tip)
		{
			A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(tip);
			if (tip == GarriNex.SandBox.UIProcessTip.nothing)
			{
				HideTip();
			}
		}
	}
}
