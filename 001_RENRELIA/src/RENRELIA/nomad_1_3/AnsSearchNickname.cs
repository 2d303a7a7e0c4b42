/*
 * Encodes and decodes an answer that carries a header and a list of Profile entries. Save writes
 * the message ID big-endian unless the sub-message flag is set, then the header, the profile count
 * as a 4-byte big-endian int and each profile. Load reads the same fields in the same order, and
 * GetLength totals them so its result matches the bytes Save produces for the same flag.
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
public sealed class AnsSearchNickname:IMessage
{
	public const int nMsgID = 46711098;

	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();
	public List<Profile> profileList = new List<Profile>();/*CNT:4*/

	public AnsSearchNickname()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsSearchNickname";
	}
	
	public override int GetLength( )
	{
		int nLength = 0;
		
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		
		nLength += Serializer.GetMessageLength(header);
		// For two profiles the total is the ID size, the header size, 4 and the size of each
		// profile.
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
				throw new XDRException("AnsSearchNickname.Load() - Invalid message identifier");
		}
		
		Serializer.LoadMessage(stream, header); 
		// The count is converted back from network order, so a count of 2 written by Save reads as
		// 2 here.
		int nProfileList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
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
