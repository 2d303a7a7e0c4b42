/*
 * Writes a request holding a header and two ints, gameNoOffset and count, and reads it back. The
 * two ints are untagged and told apart only by position. GetLength, Save and Load must keep the
 * same sequence, and all three check the sub-message flag to include or omit the leading message
 * ID.
 */
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameInfoList : IMessage
{
	public const int nMsgID = 207163114;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	int	gameNoOffset;
	public	int	count;

	public ReqGetGameInfoList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetGameInfoList";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		// When nested, the message has no ID prefix, so it is not added to the length.
		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		nLength += Serializer.GetIntLength(gameNoOffset);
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
		// gameNoOffset must come before count, because Load reads them in this order.
		Serializer.SaveInt(stream, gameNoOffset);
		Serializer.SaveInt(stream, count);
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A mismatched ID throws XDRException before any field is read.
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetGameInfoList.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		gameNoOffset = Serializer.LoadInt(stream);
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
