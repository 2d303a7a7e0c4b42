/*
 * Carries a game number, a member and a list of opponents, written as a binary record that ends in
 * a count-prefixed list. GetLength, Save and Load follow one order: the identifier unless flagged
 * as a sub-message, then header, gameNo and memberNo. After those come a four-byte element count
 * and the opponents one by one. Load refills the list in place.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;





namespace RENRELIA.nomad_1_3
{
public sealed class ReqDismissGameFollowers : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	/// <summary>
	/// An empty list is sent as a count of zero with nothing after it.
	/// </summary>
	public List<long> opponentList = new List<long>();
	
	public  const int nMsgID = 28893322;
	private bool bSubMessageFlag = false;
	
	public ReqDismissGameFollowers()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqDismissGameFollowers";
	}
	
	public override int GetLength()
	{
		int __accu__ = 0x0;
		if (!bSubMessageFlag) __accu__ += Serializer.GetIntLength(nMsgID);
		__accu__ += Serializer.GetMessageLength(header);
		__accu__ += Serializer.GetIntLength(gameNo);
		__accu__ += Serializer.GetLongLength(memberNo);
		// These are the four bytes of the element count that Save writes through BinaryWriter. For
		// three opponents the total grows by 4 plus three long lengths.
		__accu__ += 4;
		foreach (long opponent in opponentList)
		{
			__accu__ += Serializer.GetLongLength(opponent);
		}
		return __accu__;
	}
	
	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveLong(stream, memberNo);
		// The count is written in network order to match the NetworkToHostOrder conversion in
		// Load.
		stream.Write(IPAddress.HostToNetworkOrder(opponentList.Count));
		foreach (long opponent in opponentList)
		{
			Serializer.SaveLong(stream, opponent);
		}
	}
	
	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int __msgID__ = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (__msgID__ != nMsgID) throw new XDRException("ReqDismissGameFollowers.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		gameNo = Serializer.LoadInt(stream);
		memberNo = Serializer.LoadLong(stream);
		// Clearing first keeps a reused instance from appending to opponents left over from an
		// earlier Load.
		opponentList.Clear();
		int __length2__ = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// A count of zero or less reads no elements.
		for (int n = 0; n < __length2__; n ++)
		{
			long opponent = Serializer.LoadLong(stream);
			opponentList.Add(opponent);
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
