/*
 * Writes a request of header, long memberNo, int gameNo and "utf-8" string achieveId, and reads it
 * back. An optional big-endian message ID goes first, depending on the sub-message flag. Sizing,
 * writing and reading handle the fields in the same order. This matters because the
 * variable-length string comes last, and its size comes from the same encoding name everywhere it
 * is used.
 */
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqSetAchieved : IMessage
{
	public const int nMsgID = 114225898;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	long	memberNo;
	public	int	gameNo;
	public	string	achieveId;

	public ReqSetAchieved()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqSetAchieved";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		// A standalone message counts its ID prefix, and a nested one does not.
		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		nLength += Serializer.GetLongLength(memberNo);
		nLength += Serializer.GetIntLength(gameNo);
		nLength += Serializer.GetStringLength(achieveId, "utf-8");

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
		Serializer.SaveInt(stream, gameNo);
		// achieveId is written last. Its encoding name is the one used by GetLength and Load.
		Serializer.SaveString(stream, achieveId, "utf-8");
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A different identifier throws XDRException and leaves the fields unread.
			if (nMessageID != nMsgID)
				throw new XDRException("ReqSetAchieved.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		memberNo = Serializer.LoadLong(stream);
		gameNo = Serializer.LoadInt(stream);
		achieveId = Serializer.LoadString(stream, "utf-8");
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
