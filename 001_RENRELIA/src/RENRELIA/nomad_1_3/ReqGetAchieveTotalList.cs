/*
 * Writes a request holding only a header and a long memberNo, preceded by a message ID unless the
 * message is nested, and reads it back. GetLength sums the same fields that Save writes and Load
 * reads, so the three must change together.
 */
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetAchieveTotalList : IMessage
{
	public const int nMsgID = 161266954;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	long	memberNo;

	public ReqGetAchieveTotalList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetAchieveTotalList";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		// For a nested message the ID is omitted, so only the header and memberNo are counted.
		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		nLength += Serializer.GetLongLength(memberNo);

		return	nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag != true)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, memberNo);
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Load stops with XDRException when the stream starts with a different message ID.
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetAchieveTotalList.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		memberNo = Serializer.LoadLong(stream);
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
