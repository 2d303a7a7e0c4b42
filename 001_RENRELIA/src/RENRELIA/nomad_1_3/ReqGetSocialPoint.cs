/*
 * Serializes a request naming a game, a member and one opponent. GetLength, Save and Load share
 * the order identifier (omitted when flagged as a sub-message), header, gameNo, memberNo,
 * opponent. The sub-message flag must be set the same way on both sides.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;




namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetSocialPoint : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	public long opponent;
	
	public  const int nMsgID = 106795562;
	/// <summary>
	/// When true, the identifier is skipped in all three methods and the record begins at the
	/// header.
	/// </summary>
	private bool bSubMessageFlag = false;
	
	public ReqGetSocialPoint()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqGetSocialPoint";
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
		// Converted to network order because BinaryWriter writes ints little-endian.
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
			// The throw happens before any field is assigned, so a rejected stream changes
			// nothing.
			if (__msgID__ != nMsgID) throw new XDRException("ReqGetSocialPoint.Load() - Invalid message identifier");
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
