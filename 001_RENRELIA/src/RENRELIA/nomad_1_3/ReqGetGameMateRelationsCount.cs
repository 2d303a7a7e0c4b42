/*
 * Carries a game number, a member and a list of relation codes, with each code written as a UTF-8
 * string. GetLength, Save and Load follow one order: identifier unless flagged as a sub-message,
 * then header, gameNo and memberNo. After those come a four-byte count and the codes in list
 * order. Because the codes vary in size, the length is computed per element rather than from the
 * count.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;






namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameMateRelationsCount : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	/// <summary>
	/// The same "utf-8" name is passed in GetLength, Save and Load; if one of them differs, the
	/// computed size and the decoded text no longer match what was written.
	/// </summary>
	public List<string> relationCodeList = new List<string>();
	
	public  const int nMsgID = 47746938;
	private bool bSubMessageFlag = false;
	
	public ReqGetGameMateRelationsCount()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqGetGameMateRelationsCount";
	}
	
	public override int GetLength()
	{
		int __accu__ = 0x0;
		if (!bSubMessageFlag) __accu__ += Serializer.GetIntLength(nMsgID);
		__accu__ += Serializer.GetMessageLength(header);
		__accu__ += Serializer.GetIntLength(gameNo);
		__accu__ += Serializer.GetLongLength(memberNo);
		// These are the four bytes of the count written by BinaryWriter. For two codes the total
		// grows by 4 plus both string lengths.
		__accu__ += 4;
		foreach (string relationCode in relationCodeList)
		{
			__accu__ += Serializer.GetStringLength(relationCode, "utf-8");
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
		stream.Write(IPAddress.HostToNetworkOrder(relationCodeList.Count));
		foreach (string relationCode in relationCodeList)
		{
			Serializer.SaveString(stream, relationCode, "utf-8");
		}
	}
	
	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int __msgID__ = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (__msgID__ != nMsgID) throw new XDRException("ReqGetGameMateRelationsCount.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		gameNo = Serializer.LoadInt(stream);
		memberNo = Serializer.LoadLong(stream);
		// Clearing first keeps a reused instance from appending to codes left over from an earlier
		// Load.
		relationCodeList.Clear();
		int __length2__ = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// A count of zero or less reads no codes.
		for (int n = 0; n < __length2__; n ++)
		{
			string relationCode = Serializer.LoadString(stream, "utf-8");
			relationCodeList.Add(relationCode);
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
