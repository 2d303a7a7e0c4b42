using UnityEngine;
using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// The tutorials a screen starts itself (not a scene change): the row of the tutorial table to
	/// start from, and which rows the user has had (kept in the player prefs, so each runs once). A
	/// tutorial type is the row it starts with; its steps are the rows after it.
	/// </summary>
	public class TutorialManager
	{
		public enum TutorialType
		{
			GuardianEnchant = 5,
		}

		static TutorialManager _instance = new TutorialManager();
		public static TutorialManager instance
		{
			get { return _instance; }
		}

		int start_ref_id;

		static string Key(int ref_id)
		{
			return "tutorial:" + ref_id;
		}

		public bool IsCompleted(TutorialType type, int step)
		{
			return PlayerPrefs.GetInt(Key((int)type + step), 0) == 1;
		}

		/// <summary>
		/// The tutorial table's row UI_Tutorial.StartTutorial() starts from; once started it is had.
		/// </summary>
		public void StartStep(int ref_id)
		{
			start_ref_id = ref_id;
			PlayerPrefs.SetInt(Key(ref_id), 1);
		}

		public RefTutorial.RefTutorial_Record GetStartRow()
		{
			foreach (RefTutorial.RefTutorial_Record r in RefTutorial.GetInstance()._table_data.Values)
			{
				if (r.ref_id == start_ref_id)
					return r;
			}
			return null;
		}
	}
}
