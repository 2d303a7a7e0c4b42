/*
 * Encodes and decodes an answer made of a header, a signed-byte relation type and a list of
 * Profile entries. Save writes the message ID (skipped when the sub-message flag is set), then the
 * header, the relation type, a 4-byte big-endian count and each profile. Load reads that same
 * sequence, and GetLength sums the same parts, so the three must change together and both ends
 * must agree on the flag.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;


namespace RENRELIA.nomad_1_3
{
public sealed class AnsAddInRelationList:IMessage
{
	public const int nMsgID = 139315578;

	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();
	public sbyte relationType;
	public List<Profile> profileList = new List<Profile>();/*CNT:4*/

	public AnsAddInRelationList()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsAddInRelationList";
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
		// Four bytes for the profile count, which Save writes as a raw big-endian int through
		// BinaryWriter.
		nLength += 4;//sizeof(int);
		
			foreach(var m0 in profileList) // cnt=4
			{
				nLength += Serializer.GetMessageLength(m0);
			}
		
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
		stream.Write(IPAddress.HostToNetworkOrder(profileList.Count));
		
			foreach(var m0 in profileList) // cnt=4
			{
				Serializer.SaveMessage(stream, m0);
			}
		
	}

	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			int nVal = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nVal != nMsgID)
				throw new XDRException("AnsAddInRelationList.Load() - Invalid message identifier");
		}
		
		Serializer.LoadMessage(stream, header); 
		relationType = Serializer.LoadSByte(stream);
		int nProfileList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// Clearing first means reloading a reused instance replaces the list rather than adding to
		// it; a zero or negative count leaves it empty.
		profileList.Clear();
		for(int i = 0; i < nProfileList; i++) // cnt=4
		{
			Profile instance = new Profile();
			Serializer.LoadMessage(stream, instance);
			profileList.Add(instance);
		}
		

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
