/*
 * Serializes a request holding a game number and a member after the header. GetLength, Save and
 * Load agree on the order identifier (unless a sub-message), header, gameNo, memberNo.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;



namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameFollowersCount : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	
	public  const int nMsgID = 212758362;
	/// <summary>
	/// Sender and receiver must agree on this flag, because it decides whether the record opens
	/// with the identifier or with the header.
	/// </summary>
	private bool bSubMessageFlag = false;
	
	public ReqGetGameFollowersCount()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqGetGameFollowersCount";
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
		// Converted to network order so the value survives the NetworkToHostOrder call in Load.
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
			// A stream holding another message type is rejected here, before the header is read.
			if (__msgID__ != nMsgID) throw new XDRException("ReqGetGameFollowersCount.Load() - Invalid message identifier");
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
