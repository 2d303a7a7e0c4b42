/*
 * A lazily created singleton that exposes the tutorial HUD and forwards item requests to
 * GameServerClient. Each method returns the client's IEnumerator as is, without iterating it, so
 * the caller drives it. ItemStorage maps to UnequipItem.
 */
using System.Collections;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The forge's item requests, on the one game server client A.GameServerClient.
	/// </summary>
	public class GameRoot
	{
		private static GameRoot _instance;
		public static GameRoot instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameRoot();
				}
				return _instance;
			}
		}

		// 화면 팁의 말풍선 (튜토리얼)
		public MainUI.UI_Tutorial tutorial_hud
		{
			get { return MainUI.UI_Tutorial.instance; }
		}

		public IEnumerator ItemEquip(long serial, JsonDic result)
		{
			return A.GameServerClient.GetInstance().EquipItem(serial, result);
		}

		public IEnumerator ItemStorage(long serial, JsonDic result)
		{
			return A.GameServerClient.GetInstance().UnequipItem(serial, result);
		}

		public IEnumerator ItemUseConsumables(long serial, JsonDic result)
		{
			return A.GameServerClient.GetInstance().UseItem(serial, result);
		}

		public IEnumerator ChestOpen(long serial, long empty_serial, JsonDic result)
		{
			return A.GameServerClient.GetInstance().OpenChest(serial, empty_serial, result);
		}
	}
}
