/*
 * Serializes a request for a member in one game, with an offset, a count and a setProfile flag
 * after the header. The identifier, header, gameNo, memberNo, offset, count and setProfile appear
 * in that order in GetLength, Save and Load. Keeping the three in step is what lets Load rebuild
 * the object Save wrote.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;





namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetGameFollowers : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	public int offset;
	public int count;
	public bool setProfile;
	
	public  const int nMsgID = 177042666;
	/// <summary>
	/// When true, GetLength drops the identifier's size, Save skips writing it and Load skips
	/// reading and checking it.
	/// </summary>
	private bool bSubMessageFlag = false;
	
	public ReqGetGameFollowers()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqGetGameFollowers";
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
		// The identifier goes out big-endian because it is converted before the little-endian
		// BinaryWriter call.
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
			// This check runs before any field is assigned, so a failed Load leaves the object's
			// fields as they were.
			if (__msgID__ != nMsgID) throw new XDRException("ReqGetGameFollowers.Load() - Invalid message identifier");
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
