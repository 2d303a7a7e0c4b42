using UnityEngine;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One part of the tutorial, run by UI_Tutorial: Start once, then Update every frame until it
	/// calls EndActor. It guides with the tip (a text and a pointer at a collider or object);
	/// step is where it is, desc_msg the id of its first text (RefGameText), the next ones
	/// following it.
	/// </summary>
	public class UI_Tutorial_Actor
	{
		public int step;
		public int desc_msg;
		bool ended;

		public UI_Tutorial_Actor()
		{
		}

		public bool IsEnded()
		{
			return ended;
		}

		/// <summary>
		/// The tutorial table's row of this actor: its first text.
		/// </summary>
		public virtual void RefreshByTutorialData(RefTutorial.RefTutorial_Record tutorial_Data)
		{
			desc_msg = tutorial_Data.string_ui_id;
		}

		/// <summary>
		/// The row again once the actor has started.
		/// </summary>
		public virtual void RefreshByTutorialDataAtPost(RefTutorial.RefTutorial_Record tutorial_Data)
		{
		}

		/// <summary>
		/// Where a part resumes relative to this actor when the tutorial restarts: 0 here, -1 to
		/// go back before it, 1 to skip it.
		/// </summary>
		public virtual int GetResumeOffset()
		{
			return 0;
		}

		public virtual void Start()
		{
			step = 0;
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// A screen the actor waits on tells it its job is done: the next step.
		/// </summary>
		public virtual void TutorialCallback(int op)
		{
			step++;
		}

		public void EndActor()
		{
			ended = true;
		}

		/// <summary>
		/// After the actor ended; the tip goes with the part's last actor.
		/// </summary>
		public virtual void End(bool last_actor)
		{
			if(last_actor)
			{
				HideTipGuide();
			}
		}

		/// <summary>
		/// Open: active, its fade in done, and not fading out.
		/// </summary>
		public bool IsPopupPanel_Opened(Component panel)
		{
			if(panel == null || !panel.gameObject.activeInHierarchy)
			{
				return false;
			}
			TelteLor.UI.AlphaFader fader = panel as TelteLor.UI.AlphaFader;
			return fader == null || (!fader.IsFadingIn() && !fader.IsFadingOut());
		}

		public void ShowTipGuide(Collider target)
		{
			UI_Tutorial.instance.ShowTip(null, target.transform);
		}

		public void ShowTipGuide(string msg, Collider target)
		{
			UI_Tutorial.instance.ShowTip(msg, target.transform);
		}

		public void ShowTipGuide(int msg, Collider target)
		{
			UI_Tutorial.instance.ShowTip(RefGameText.GetDesc(msg), target.transform);
		}

		public void ShowTipGuide(string msg, Transform target)
		{
			UI_Tutorial.instance.ShowTip(msg, target);
		}

		public void ShowTipGuide(int msg, Transform target)
		{
			UI_Tutorial.instance.ShowTip(RefGameText.GetDesc(msg), target);
		}

		public void HideTipGuide()
		{
			UI_Tutorial.instance.HideTip();
		}
	}
}
