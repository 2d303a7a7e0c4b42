/*
 * Encodes and decodes an answer holding a header and one int count. Save writes the message ID in
 * network byte order unless the sub-message flag is set, then the header and the count. Load reads
 * them back in that order after checking the ID, and GetLength adds up the same three parts.
 */
using System.Net;
using System.Net.Sockets;
using System.IO;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;


namespace RENRELIA.nomad_1_3
{
public sealed class AnsGetRelationCount:IMessage
{
	public const int nMsgID = 69758730;

	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();
	/// <summary>
	/// A single value read and written through Serializer's int helpers, unlike the list counts in
	/// the neighbouring messages, which use BinaryWriter directly.
	/// </summary>
	public int count;

	public AnsGetRelationCount()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsGetRelationCount";
	}
	
	public override int GetLength( )
	{
		int nLength = 0;
		
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		
		nLength += Serializer.GetMessageLength(header);
		nLength += Serializer.GetIntLength(count);
		
		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Serializer.SaveMessage(stream, header);
		Serializer.SaveInt(stream, count);
		
	}

	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			int nVal = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nVal != nMsgID)
				throw new XDRException("AnsGetRelationCount.Load() - Invalid message identifier");
		}
		
		Serializer.LoadMessage(stream, header); 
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
