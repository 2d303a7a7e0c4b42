/*
 * Writes a request of header followed by four ints, gameNo, osNo, offset and count, and reads it
 * back. The ints have no tags, so their position alone tells them apart. Swapping two lines in
 * Save or Load silently puts values into the wrong fields. The sub-message flag controls whether a
 * big-endian message ID comes before everything else.
 */
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameClientVersion : IMessage
{
	public const int nMsgID = 244100634;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	int	gameNo;
	public	int	osNo;
	public	int	offset;
	public	int	count;

	public ReqGetGameClientVersion()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetGameClientVersion";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		// The ID is only sized when the message stands alone, which matches the branch in Save.
		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		nLength += Serializer.GetIntLength(gameNo);
		nLength += Serializer.GetIntLength(osNo);
		nLength += Serializer.GetIntLength(offset);
		nLength += Serializer.GetIntLength(count);

		return	nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag != true)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveMessage(stream, header);
		// The order here must match Load exactly: gameNo, osNo, offset, count.
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveInt(stream, osNo);
		Serializer.SaveInt(stream, offset);
		Serializer.SaveInt(stream, count);
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Any other identifier throws XDRException, so a stream holding another message type
			// is not read as this one.
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetGameClientVersion.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		// These reads depend on position, and they mirror the write order in Save.
		gameNo = Serializer.LoadInt(stream);
		osNo = Serializer.LoadInt(stream);
		offset = Serializer.LoadInt(stream);
		count = Serializer.LoadInt(stream);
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
