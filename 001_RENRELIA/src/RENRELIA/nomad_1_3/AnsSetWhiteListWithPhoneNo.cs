/*
 * Encodes and decodes an answer that consists only of a header. Save writes the message ID in
 * network byte order unless the sub-message flag is set, then the header. Load checks the ID
 * against its own constant, throwing XDRException on a mismatch, and then reads the header, while
 * GetLength adds the same two parts.
 */
using System.Net;
using System.Net.Sockets;
using System.IO;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;


namespace RENRELIA.nomad_1_3
{
public sealed class AnsSetWhiteListWithPhoneNo:IMessage
{
	public const int nMsgID = 168928746;

	/// <summary>
	/// When true, nothing but the header is written, read or counted.
	/// </summary>
	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();

	public AnsSetWhiteListWithPhoneNo()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsSetWhiteListWithPhoneNo";
	}
	
	public override int GetLength( )
	{
		int nLength = 0;
		
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		
		nLength += Serializer.GetMessageLength(header);
		
		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Serializer.SaveMessage(stream, header);
		
	}

	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			int nVal = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nVal != nMsgID)
				throw new XDRException("AnsSetWhiteListWithPhoneNo.Load() - Invalid message identifier");
		}
		
		Serializer.LoadMessage(stream, header); 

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
