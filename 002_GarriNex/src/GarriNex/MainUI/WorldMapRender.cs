using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The world map drawn behind the expedition's regions (UI_Expedition.world_map); the screen
	/// calls nothing on it.
	/// </summary>
	public class WorldMapRender : MonoBehaviour
	{
	}
}
