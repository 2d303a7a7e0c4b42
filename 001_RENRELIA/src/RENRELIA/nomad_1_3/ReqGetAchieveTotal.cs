/*
 * Writes a request of header, long memberNo and int gameNo to a binary stream, and reads it back.
 * An optional big-endian message ID comes first. The three methods must stay in step: adding or
 * reordering a field in Save without doing the same in Load and GetLength shifts every later read.
 */
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetAchieveTotal : IMessage
{
	public const int nMsgID = 73716778;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	long	memberNo;
	public	int	gameNo;

	public ReqGetAchieveTotal()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetAchieveTotal";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		// A true sub-message flag leaves out the ID. This keeps GetLength equal to the bytes Save
		// writes.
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
			// Reading another message's bytes fails here, and the header is not touched.
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetAchieveTotal.Load() - Invalid message identifier");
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
