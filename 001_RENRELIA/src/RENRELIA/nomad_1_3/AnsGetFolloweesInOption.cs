/*
 * Encodes and decodes an answer made of a header and a list of ProfileOnline entries. Save writes
 * the message ID unless the sub-message flag is set, then the header, a 4-byte big-endian entry
 * count and each entry in list order. Load reads that layout back, rebuilding the list from the
 * count. GetLength walks the same parts, so a field added to Save must also be added here and in
 * Load.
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
public sealed class AnsGetFolloweesInOption:IMessage
{
	public const int nMsgID = 267286522;

	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();
	public List<ProfileOnline> profileList = new List<ProfileOnline>();/*CNT:4*/

	public AnsGetFolloweesInOption()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsGetFolloweesInOption";
	}
	
	public override int GetLength( )
	{
		int nLength = 0;
		
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		
		nLength += Serializer.GetMessageLength(header);
		// The count prefix; with three entries Save writes 3 here, then the three entries.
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
				throw new XDRException("AnsGetFolloweesInOption.Load() - Invalid message identifier");
		}
		
		Serializer.LoadMessage(stream, header); 
		int nProfileList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// Without the clear, loading into a used instance would append to the old entries.
		profileList.Clear();
		for(int i = 0; i < nProfileList; i++) // cnt=4
		{
			ProfileOnline instance = new ProfileOnline();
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
