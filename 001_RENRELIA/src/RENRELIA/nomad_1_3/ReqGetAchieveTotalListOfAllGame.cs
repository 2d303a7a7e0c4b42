/*
 * Writes a request made of a header and a list of long member numbers, and reads it back. The list
 * goes out as a four-byte big-endian count followed by each element. GetLength counts the same
 * prefix and elements. Load clears the list before filling it, so a reused instance does not keep
 * old entries.
 */
using System.IO;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetAchieveTotalListOfAllGame : IMessage
{
	public const int nMsgID = 170826826;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	List<long> memberNoList = new List<long>();

	public ReqGetAchieveTotalListOfAllGame()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetAchieveTotalListOfAllGame";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		// The four bytes match the int count that Save writes directly with BinaryWriter.Write.
		// For three members the total is ID + header + 4 + three long lengths.
		nLength += 4;															// memberNoList
		foreach (long subType in memberNoList)
		{
			nLength += Serializer.GetLongLength(subType);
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
		// The count is written raw and big-endian, not through Serializer, and Load reads it with
		// ReadInt32 and NetworkToHostOrder.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(memberNoList.Count));	// memberNoList
		foreach (long subType in memberNoList)
		{
			Serializer.SaveLong(stream, subType);
		}
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetAchieveTotalListOfAllGame.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		// Without this clear, Load would append to entries left over from an earlier use.
		memberNoList.Clear();															// memberNoList
		int nMemberNoListLen = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());;	
		// A count of zero or less skips the loop and leaves the list empty.
		for (int i = 0; i < nMemberNoListLen; i++)
		{
			long	subType = Serializer.LoadLong(stream);
			memberNoList.Add(subType);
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
