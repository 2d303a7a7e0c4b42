/*
 * Writes a request made of a header and a list of int game numbers, and reads it back. The list is
 * written as a big-endian four-byte count and then each element. GetLength, Save and Load all use
 * this same count-then-elements layout. The sub-message flag decides whether a message ID comes
 * first.
 */
using System.IO;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameNotifyAddress : IMessage
{
	public const int nMsgID = 101672986;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	List<int> gameNoList = new List<int>();

	public ReqGetGameNotifyAddress()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetGameNotifyAddress";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		// This is the size of the count prefix. With three games, the size is ID + header + 4 +
		// three int lengths.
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
		// The count is written directly, in network order. It must stay four bytes to match the
		// fixed 4 in GetLength.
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
				throw new XDRException("ReqGetGameNotifyAddress.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		// Load replaces the list's contents instead of adding to them.
		gameNoList.Clear();															// gameNoList
		int nGameNoListLen = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());;	
		// If the count is zero or negative, no elements are read.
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
