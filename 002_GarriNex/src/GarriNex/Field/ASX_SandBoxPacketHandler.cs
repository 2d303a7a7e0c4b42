using System.Collections;
using UnityEngine;
using A;
using TelteLor.MiniJSON;

namespace GarriNex.Field
{
	/// <summary>
	/// Sends the field's battle packets through the server client and hands the answers to the
	/// packet's handler, or to the field when it has none (a stage battle starts).
	/// </summary>
	public class ASX_SandBoxPacketHandler
	{
		static ASX_SandBoxPacketHandler instance;

		public static ASX_SandBoxPacketHandler GetInstance()
		{
			if (instance == null)
			{
				instance = new ASX_SandBoxPacketHandler();
			}
			return instance;
		}

		public void Send(ASX_WebService.Channel channel, ScStageExBattle packet)
		{
			GameServerClient.GetInstance().StartCoroutine(_Send(channel, packet));
		}

		IEnumerator _Send(ASX_WebService.Channel channel, ScStageExBattle packet)
		{
			JsonDic result = new JsonDic();
			if (channel == ASX_WebService.stage_battle_channel)
			{
				yield return FieldControl.instance.StartCoroutine(FieldControl.instance.StartBattleOnServer());
			}
			if (packet.response_handler != null)
			{
				packet.response_handler(packet, result);
			}
		}
	}
}
