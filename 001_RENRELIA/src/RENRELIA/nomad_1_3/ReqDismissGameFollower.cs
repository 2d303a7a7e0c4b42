/*
 * Serializes a request naming a game, a member and one opponent. GetLength, Save and Load share
 * one field order: the identifier if present, then header, gameNo, memberNo and opponent. The
 * bytes Save produces are exactly what Load reads back.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;



namespace RENRELIA.nomad_1_3
{
public sealed class ReqDismissGameFollower : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	public long opponent;
	
	public  const int nMsgID = 254646138;
	/// <summary>
	/// Decides whether the identifier is counted, written and checked. If it was left out when
	/// saving but this is false when loading, Load reads the header's first four bytes as the
	/// identifier.
	/// </summary>
	private bool bSubMessageFlag = false;
	
	public ReqDismissGameFollower()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqDismissGameFollower";
	}
	
	public override int GetLength()
	{
		int __accu__ = 0x0;
		if (!bSubMessageFlag) __accu__ += Serializer.GetIntLength(nMsgID);
		__accu__ += Serializer.GetMessageLength(header);
		__accu__ += Serializer.GetIntLength(gameNo);
		__accu__ += Serializer.GetLongLength(memberNo);
		__accu__ += Serializer.GetLongLength(opponent);
		return __accu__;
	}
	
	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveLong(stream, opponent);
	}
	
	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int __msgID__ = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// The throw comes before any field is assigned, so a rejected stream leaves the
			// object's fields unchanged.
			if (__msgID__ != nMsgID) throw new XDRException("ReqDismissGameFollower.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		gameNo = Serializer.LoadInt(stream);
		memberNo = Serializer.LoadLong(stream);
		opponent = Serializer.LoadLong(stream);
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
