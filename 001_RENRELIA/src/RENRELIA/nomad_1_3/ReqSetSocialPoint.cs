/*
 * Serializes a request made of a game number, a member, an opponent and a social point value.
 * GetLength, Save and Load keep the order identifier (omitted for sub-messages), header, gameNo,
 * memberNo, opponent, socialPoint. The field layout is the same as in ReqAddSocialPoint, so only
 * the identifier tells the two apart on the wire.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;




namespace RENRELIA.nomad_1_3
{
public sealed class ReqSetSocialPoint : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	public long opponent;
	public int socialPoint;
	
	public  const int nMsgID = 212278442;
	/// <summary>
	/// With this set, the identifier is not written or checked, so a ReqAddSocialPoint body would
	/// load here without error.
	/// </summary>
	private bool bSubMessageFlag = false;
	
	public ReqSetSocialPoint()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqSetSocialPoint";
	}
	
	public override int GetLength()
	{
		int __accu__ = 0x0;
		if (!bSubMessageFlag) __accu__ += Serializer.GetIntLength(nMsgID);
		__accu__ += Serializer.GetMessageLength(header);
		__accu__ += Serializer.GetIntLength(gameNo);
		__accu__ += Serializer.GetLongLength(memberNo);
		__accu__ += Serializer.GetLongLength(opponent);
		__accu__ += Serializer.GetIntLength(socialPoint);
		return __accu__;
	}
	
	public override void Save(System.IO.BinaryWriter stream)
	{
		// Converted to network order so Load's NetworkToHostOrder call restores the same value.
		if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveLong(stream, opponent);
		Serializer.SaveInt(stream, socialPoint);
	}
	
	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int __msgID__ = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// This is the only check that separates this message from ReqAddSocialPoint, whose
			// fields are laid out identically.
			if (__msgID__ != nMsgID) throw new XDRException("ReqSetSocialPoint.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		gameNo = Serializer.LoadInt(stream);
		memberNo = Serializer.LoadLong(stream);
		opponent = Serializer.LoadLong(stream);
		socialPoint = Serializer.LoadInt(stream);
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
