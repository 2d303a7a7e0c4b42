/*
 * Serializes a request for a member in one game, carrying an offset, a count and a setProfile
 * flag. GetLength, Save and Load handle the identifier (skipped for sub-messages), header, gameNo,
 * memberNo, offset, count and setProfile in that order. Reordering a field in one method without
 * the others shifts every later field on the reader's side.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;





namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameFollowees : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	public int offset;
	public int count;
	public bool setProfile;
	
	public  const int nMsgID = 182295018;
	/// <summary>
	/// When set, the identifier is neither counted, written nor expected, and the record starts
	/// with the header.
	/// </summary>
	private bool bSubMessageFlag = false;
	
	public ReqGetGameFollowees()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqGetGameFollowees";
	}
	
	public override int GetLength()
	{
		int __accu__ = 0x0;
		if (!bSubMessageFlag) __accu__ += Serializer.GetIntLength(nMsgID);
		__accu__ += Serializer.GetMessageLength(header);
		__accu__ += Serializer.GetIntLength(gameNo);
		__accu__ += Serializer.GetLongLength(memberNo);
		__accu__ += Serializer.GetIntLength(offset);
		__accu__ += Serializer.GetIntLength(count);
		__accu__ += Serializer.GetBooleanLength(setProfile);
		return __accu__;
	}
	
	public override void Save(System.IO.BinaryWriter stream)
	{
		// Converted to network order because BinaryWriter writes ints little-endian.
		if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveInt(stream, offset);
		Serializer.SaveInt(stream, count);
		Serializer.SaveBoolean(stream, setProfile);
	}
	
	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int __msgID__ = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// The identifier is checked before any field is touched, so a mismatch throws
			// XDRException and leaves the current values in place.
			if (__msgID__ != nMsgID) throw new XDRException("ReqGetGameFollowees.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		gameNo = Serializer.LoadInt(stream);
		memberNo = Serializer.LoadLong(stream);
		offset = Serializer.LoadInt(stream);
		count = Serializer.LoadInt(stream);
		setProfile = Serializer.LoadBoolean(stream);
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
