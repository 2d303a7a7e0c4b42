/*
 * Encodes and decodes an answer that holds a header and a list of Profile entries. The layout is
 * the message ID in network byte order (left out when the sub-message flag is set), the header, a
 * 4-byte big-endian count and then each profile. Save writes this layout, Load reads it back into
 * the public fields, and GetLength returns the size of the same parts.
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
public sealed class AnsGetMutualFollowers:IMessage
{
	public const int nMsgID = 247099114;

	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();
	public List<Profile> profileList = new List<Profile>();/*CNT:4*/

	public AnsGetMutualFollowers()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsGetMutualFollowers";
	}
	
	public override int GetLength( )
	{
		int nLength = 0;
		
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		
		nLength += Serializer.GetMessageLength(header);
		// Four bytes for the count; an empty list still costs these four bytes.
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
				throw new XDRException("AnsGetMutualFollowers.Load() - Invalid message identifier");
		}
		
		Serializer.LoadMessage(stream, header); 
		int nProfileList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// If a profile fails to load midway, the list keeps the entries read so far.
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
