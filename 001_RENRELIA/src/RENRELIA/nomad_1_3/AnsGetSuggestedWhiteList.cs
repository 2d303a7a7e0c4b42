/*
 * Encodes and decodes an answer consisting of a header and a list of Profile entries. Save emits
 * the message ID (only when the sub-message flag is false), the header, the list length as a
 * big-endian 4-byte int and every profile in order. Load validates the ID, reads the header and
 * rebuilds the list from the length, and GetLength totals the same pieces.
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
public sealed class AnsGetSuggestedWhiteList:IMessage
{
	public const int nMsgID = 147799002;

	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();
	public List<Profile> profileList = new List<Profile>();/*CNT:4*/

	public AnsGetSuggestedWhiteList()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsGetSuggestedWhiteList";
	}
	
	public override int GetLength( )
	{
		int nLength = 0;
		
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		
		nLength += Serializer.GetMessageLength(header);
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
		// HostToNetworkOrder flips the count to big-endian on little-endian hosts, matching
		// NetworkToHostOrder in Load.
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
			// The ID check runs first, so a mismatched stream leaves the header and list
			// untouched.
			if(nVal != nMsgID)
				throw new XDRException("AnsGetSuggestedWhiteList.Load() - Invalid message identifier");
		}
		
		Serializer.LoadMessage(stream, header); 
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
