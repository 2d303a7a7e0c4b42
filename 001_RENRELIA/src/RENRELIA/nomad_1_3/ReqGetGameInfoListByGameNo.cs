/*
 * Writes a request of header plus a list of int game numbers, and reads it back. The list is sent
 * as a four-byte big-endian count and then each element through Serializer. GetLength adds the
 * same prefix and element sizes. Load clears the list first, then reads exactly as many ints as
 * the count says.
 */
using System.IO;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameInfoListByGameNo : IMessage
{
	public const int nMsgID = 187717370;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	List<int> gameNoList = new List<int>();

	public ReqGetGameInfoListByGameNo()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetGameInfoListByGameNo";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		// This covers the count written by stream.Write(int). For two games the total is ID +
		// header + 4 + two int lengths.
		nLength += 4;															// gameNoList
		foreach (int subType in gameNoList)
		{
			nLength += Serializer.GetIntLength(subType);
		}

		return	nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag != true)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveMessage(stream, header);
		// The count bypasses Serializer and is written big-endian here. Load reverses this with
		// ReadInt32 and NetworkToHostOrder.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(gameNoList.Count));	// gameNoList
		foreach (int subType in gameNoList)
		{
			Serializer.SaveInt(stream, subType);
		}
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetGameInfoListByGameNo.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		// Clearing first stops entries from an earlier Load being kept.
		gameNoList.Clear();															// gameNoList
		int nGameNoListLen = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());;	
		// A count of zero or less leaves the list empty.
		for (int i = 0; i < nGameNoListLen; i++)
		{
			int	subType = Serializer.LoadInt(stream);
			gameNoList.Add(subType);
		}
	}
	
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

}
