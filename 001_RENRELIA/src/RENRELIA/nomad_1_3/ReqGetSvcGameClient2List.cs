/*
 * Writes a request of header, int osNo, "utf-8" string marketCode, int offset and int count, and
 * reads it back. Fields are told apart only by their position, so GetLength, Save and Load must
 * list them in the same sequence. The string is placed between the ints, so a change in its
 * encoded length shifts where the later ints sit in the stream. The sub-message flag controls the
 * leading message ID.
 */
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetSvcGameClient2List : IMessage
{
	public const int nMsgID = 107035706;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	int	osNo;
	public	string	marketCode;
	public	int	offset;
	public	int	count;

	public ReqGetSvcGameClient2List()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetSvcGameClient2List";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		// A nested message omits its ID, so the ID is not counted.
		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		nLength += Serializer.GetIntLength(osNo);
		nLength += Serializer.GetStringLength(marketCode, "utf-8");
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
		Serializer.SaveInt(stream, osNo);
		// The encoding name here must match the one in GetStringLength and LoadString, or the
		// bytes will not be read back the same way.
		Serializer.SaveString(stream, marketCode, "utf-8");
		Serializer.SaveInt(stream, offset);
		Serializer.SaveInt(stream, count);
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A foreign identifier throws XDRException before any field is read.
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetSvcGameClient2List.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		osNo = Serializer.LoadInt(stream);
		// This read must stay between osNo and offset to follow the write order.
		marketCode = Serializer.LoadString(stream, "utf-8");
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
