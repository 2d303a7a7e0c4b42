/*
 * Writes a request made of a header, a long memberNo and an int gameNo to a binary stream, and
 * reads it back. GetLength, Save and Load handle the fields in one shared order: optional message
 * ID, header, memberNo, gameNo. The sub-message flag decides whether the leading ID is part of
 * that layout, so it must have the same value when the message is sized, written and read.
 */
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetAchieveItemList : IMessage
{
	public const int nMsgID = 25571162;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	long	memberNo;
	public	int	gameNo;

	public ReqGetAchieveItemList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetAchieveItemList";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		// As a sub-message the ID prefix is left out, so the length drops by the ID's size.
		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		nLength += Serializer.GetLongLength(memberNo);
		nLength += Serializer.GetIntLength(gameNo);

		return	nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag != true)
		{
			// HostToNetworkOrder writes the ID big-endian, which is what NetworkToHostOrder in
			// Load expects.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveInt(stream, gameNo);
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// If the ID does not match, XDRException is thrown before any field is read.
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetAchieveItemList.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		memberNo = Serializer.LoadLong(stream);
		gameNo = Serializer.LoadInt(stream);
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
