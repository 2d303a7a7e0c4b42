/*
 * Encodes and decodes an answer carrying a header and a list of Profile entries. When the
 * sub-message flag is false, the stream starts with the message ID in network byte order. After
 * that come the header, a 4-byte big-endian count and the profiles one after another. Save, Load
 * and GetLength each follow this exact order, and Load rejects a stream whose leading ID differs.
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
public sealed class AnsGetFollowerList:IMessage
{
	public const int nMsgID = 14443370;

	/// <summary>
	/// Set to true for nested use; then no ID is written, read or counted.
	/// </summary>
	private bool bSubMessageFlag;

	public AnsHeader header = new AnsHeader();
	public List<Profile> profileList = new List<Profile>();/*CNT:4*/

	public AnsGetFollowerList()
	{
		bSubMessageFlag = false;
	}
	public override int GetID( )
	{
		return nMsgID;
	}
	
	public override string GetName( )
	{
		return "AnsGetFollowerList";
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
				throw new XDRException("AnsGetFollowerList.Load() - Invalid message identifier");
		}
		
		Serializer.LoadMessage(stream, header); 
		// The count is read before any profile so the loop knows how many to decode; a negative
		// value runs the loop zero times.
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
