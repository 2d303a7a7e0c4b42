using System.Collections;
using UnityEngine;
using GarriNex.MainUI;

namespace GarriNex
{
	/// <summary>
	/// The client's flow after a screen's tip trigger: while the tutorial runs a part, the screen
	/// waits on it (the actor guides on the screen just opened) until the part ends or the tip
	/// moves on; with no part running there is nothing to follow.
	/// </summary>
	public class ClientFlowControl
	{
		static ClientFlowControl _instance;
		public static ClientFlowControl instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ClientFlowControl();
				}
				return _instance;
			}
		}

		public Coroutine ProcessAfterTutoMsgTrigger(UI_Tutorial hud, A.StageProgress stage)
		{
			UI_Tutorial_Actor actor = hud.GetCurrentActor();
			if (actor == null || !hud.gameObject.activeInHierarchy)
			{
				return null;
			}
			return hud.StartCoroutine(WaitActor(hud, actor, A.GameServerClient.GetInstance().GetSession().GetUIProcessTip()));
		}

		IEnumerator WaitActor(UI_Tutorial hud, UI_Tutorial_Actor actor, GarriNex.SandBox.UIProcessTip tip)
		{
			while (hud.GetCurrentActor() == actor && !actor.IsEnded() && A.GameServerClient.GetInstance().GetSession().GetUIProcessTip() == tip)
			{
				yield return null;
			}
		}
	}
}
