/*
 * Encodes and decodes an answer holding only a header and a signed-byte relation type. Save writes
 * the message ID big-endian unless the sub-message flag is set, then the header and the relation
 * type. Load reads the same order back, and GetLength adds the same parts so it stays equal to
 * what Save emits.
 */
using System.Net;
using System.Net.Sockets;
using System.IO;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;


namespace RENRELIA.nomad_1_3
{
public sealed class AnsDeleteInRelationList:IMessage
{
	public const int nMsgID = 117517722;

	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();
	public sbyte relationType;

	public AnsDeleteInRelationList()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsDeleteInRelationList";
	}
	
	public override int GetLength( )
	{
		int nLength = 0;
		
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		
		nLength += Serializer.GetMessageLength(header);
		nLength += Serializer.GetSByteLength(relationType);
		
		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Serializer.SaveMessage(stream, header);
		Serializer.SaveSByte(stream, relationType);
		
	}

	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			int nVal = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A leading ID from another message type stops the load with an XDRException before
			// the header is touched.
			if(nVal != nMsgID)
				throw new XDRException("AnsDeleteInRelationList.Load() - Invalid message identifier");
		}
		
		Serializer.LoadMessage(stream, header); 
		relationType = Serializer.LoadSByte(stream);
		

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
