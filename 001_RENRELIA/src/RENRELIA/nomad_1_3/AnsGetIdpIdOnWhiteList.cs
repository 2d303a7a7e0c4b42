/*
 * Encodes and decodes an answer made of a header, a list of Profile entries and a list of strings.
 * Save writes the message ID unless the sub-message flag is set, then the header. Each list
 * follows as a 4-byte big-endian count and its items, profiles first and strings second, with the
 * strings in UTF-8. Load reads in that same order and GetLength sums the same parts; the two lists
 * are independent, so their counts need not match.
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
public sealed class AnsGetIdpIdOnWhiteList:IMessage
{
	public const int nMsgID = 179383994;

	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();
	public List<Profile> profileList = new List<Profile>();/*CNT:4*/
	public List<string> idpIdList = new List<string>();/*CNT:4*/

	public AnsGetIdpIdOnWhiteList()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsGetIdpIdOnWhiteList";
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
		
		// Second count prefix, for the string list; it is counted even when the list is empty.
		nLength += 4;//sizeof(int);
		
			foreach(var m0 in idpIdList) // cnt=4
			{
				// Each string's size comes from its UTF-8 encoding, matching the encoding Save and
				// Load use.
				nLength += Serializer.GetStringLength(m0, "utf-8");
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
		
		stream.Write(IPAddress.HostToNetworkOrder(idpIdList.Count));
		
			foreach(var m0 in idpIdList) // cnt=4
			{
				Serializer.SaveString(stream, m0, "utf-8");
			}
		
	}

	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			int nVal = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nVal != nMsgID)
				throw new XDRException("AnsGetIdpIdOnWhiteList.Load() - Invalid message identifier");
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
		
		int nIdpIdList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// Cleared before filling for the same reason as the profile list, so a reused instance
		// holds only the new strings.
		idpIdList.Clear();
		for(int i = 0; i < nIdpIdList; i++) // cnt=4
		{
			string instance = Serializer.LoadString(stream, "utf-8");
			idpIdList.Add(instance);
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
