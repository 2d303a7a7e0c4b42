/*
 * Writes a request of header plus two strings, idpCode and idpChannelId, and reads it back. Both
 * strings are written and read with the "utf-8" encoding name. The same name is passed to
 * GetStringLength, so the computed size uses the same encoding as the bytes that are written. An
 * optional message ID precedes the fields, depending on the sub-message flag.
 */
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameNoListByIdpChannelId : IMessage
{
	public const int nMsgID = 77059914;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	string	idpCode;
	public	string	idpChannelId;

	public ReqGetGameNoListByIdpChannelId()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetGameNoListByIdpChannelId";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		// The length of each string is computed with the same encoding name that Save uses. If the
		// names differ, the size and the written bytes can disagree.
		nLength += Serializer.GetStringLength(idpCode, "utf-8");
		nLength += Serializer.GetStringLength(idpChannelId, "utf-8");

		return	nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag != true)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveMessage(stream, header);
		// idpCode comes before idpChannelId, and Load reads them in this order.
		Serializer.SaveString(stream, idpCode, "utf-8");
		Serializer.SaveString(stream, idpChannelId, "utf-8");
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// If the identifier is wrong, XDRException is thrown and neither string is read.
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetGameNoListByIdpChannelId.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		idpCode = Serializer.LoadString(stream, "utf-8");
		idpChannelId = Serializer.LoadString(stream, "utf-8");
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
