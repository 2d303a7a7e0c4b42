using UnityEngine;

namespace GarriNex
{
	/// <summary>
	/// The change to the main scene: releases the objects it is handed and builds the main
	/// scene's control, which reads the hint and the battle mode from here.
	/// </summary>
	public class EnterToMain : SceneChanger
	{
		public int battle_mode_index;

		public static void Spawn(GameObject[] release_objects, int battle_mode_index, SceneChangeHint hint)
		{
			EnterToMain changer = new GameObject("EnterToMain").AddComponent<EnterToMain>();
			changer.hint = hint;
			changer.battle_mode_index = battle_mode_index;
			Release(release_objects);
			new GameObject("MainControl").AddComponent<MainUI.MainControl>();
		}
	}
}
