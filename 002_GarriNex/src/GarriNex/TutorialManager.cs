using UnityEngine;
using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// The tutorials a screen starts itself (not a scene change): the row of the tutorial table to
	/// start from, and which of them the user has had (kept in the player prefs, so each runs once).
	/// </summary>
	public class TutorialManager
	{
		public enum TutorialType
		{
			GuardianEnchant,
		}

		static TutorialManager _instance = new TutorialManager();
		public static TutorialManager instance
		{
			get { return _instance; }
		}

		int start_ref_id;

		static string Key(TutorialType type, int step)
		{
			return string.Format("tutorial:{0}:{1}", type, step);
		}

		public bool IsCompleted(TutorialType type, int step)
		{
			return PlayerPrefs.GetInt(Key(type, step), 0) == 1;
		}

		/// <summary>
		/// The tutorial's actor marks its step done when it ends.
		/// </summary>
		public void Complete(TutorialType type, int step)
		{
			PlayerPrefs.SetInt(Key(type, step), 1);
		}

		/// <summary>
		/// The tutorial table's row UI_Tutorial.StartTutorial() starts from.
		/// </summary>
		public void StartStep(int ref_id)
		{
			start_ref_id = ref_id;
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
