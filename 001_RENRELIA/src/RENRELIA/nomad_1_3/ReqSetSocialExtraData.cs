/*
 * Serializes a request naming a game, a member and an opponent, followed by a free-form string
 * written as UTF-8. GetLength, Save and Load use the order identifier (unless a sub-message),
 * header, gameNo, memberNo, opponent, extraData. The string comes last, so its varying size never
 * shifts the fixed-size fields before it.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;





namespace RENRELIA.nomad_1_3
{
public sealed class ReqSetSocialExtraData : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	public long opponent;
	/// <summary>
	/// Encoded and decoded as UTF-8 in all three methods. Load replaces this value with the decoded
	/// text.
	/// </summary>
	public string extraData;
	
	public  const int nMsgID = 10415770;
	/// <summary>
	/// When set, the identifier is neither counted, written nor expected.
	/// </summary>
	private bool bSubMessageFlag = false;
	
	public ReqSetSocialExtraData()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqSetSocialExtraData";
	}
	
	public override int GetLength()
	{
		int __accu__ = 0x0;
		if (!bSubMessageFlag) __accu__ += Serializer.GetIntLength(nMsgID);
		__accu__ += Serializer.GetMessageLength(header);
		__accu__ += Serializer.GetIntLength(gameNo);
		__accu__ += Serializer.GetLongLength(memberNo);
		__accu__ += Serializer.GetLongLength(opponent);
		// The string's size depends on its content, so GetLength must run after extraData is
		// assigned to match what Save writes.
		__accu__ += Serializer.GetStringLength(extraData, "utf-8");
		return __accu__;
	}
	
	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveLong(stream, opponent);
		Serializer.SaveString(stream, extraData, "utf-8");
	}
	
	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int __msgID__ = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Checked before any field is read, so a mismatch leaves the current values untouched.
			if (__msgID__ != nMsgID) throw new XDRException("ReqSetSocialExtraData.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		gameNo = Serializer.LoadInt(stream);
		memberNo = Serializer.LoadLong(stream);
		opponent = Serializer.LoadLong(stream);
		extraData = Serializer.LoadString(stream, "utf-8");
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
