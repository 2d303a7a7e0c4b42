/*
 * Serializes a small request that holds only a game number and a member after the header.
 * GetLength, Save and Load share the order identifier (omitted for sub-messages), header, gameNo,
 * memberNo.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;



namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameFolloweesCount : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	
	public  const int nMsgID = 258417786;
	/// <summary>
	/// Must match between sender and receiver, since it decides whether the first four bytes are
	/// the identifier or the start of the header.
	/// </summary>
	private bool bSubMessageFlag = false;
	
	public ReqGetGameFolloweesCount()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqGetGameFolloweesCount";
	}
	
	public override int GetLength()
	{
		int __accu__ = 0x0;
		if (!bSubMessageFlag) __accu__ += Serializer.GetIntLength(nMsgID);
		__accu__ += Serializer.GetMessageLength(header);
		__accu__ += Serializer.GetIntLength(gameNo);
		__accu__ += Serializer.GetLongLength(memberNo);
		return __accu__;
	}
	
	public override void Save(System.IO.BinaryWriter stream)
	{
		// Written in network order so that the NetworkToHostOrder call in Load gets back the same
		// value.
		if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveLong(stream, memberNo);
	}
	
	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int __msgID__ = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A stream holding another message type fails here, before the header is read.
			if (__msgID__ != nMsgID) throw new XDRException("ReqGetGameFolloweesCount.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		gameNo = Serializer.LoadInt(stream);
		memberNo = Serializer.LoadLong(stream);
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
