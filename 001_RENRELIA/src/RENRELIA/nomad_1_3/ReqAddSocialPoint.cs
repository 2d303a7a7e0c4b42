/*
 * Reads and writes a request made of a game number, a member, an opponent and a social point value
 * as a flat binary record. GetLength, Save and Load visit the same fields in the same order: the
 * identifier unless the sub-message flag is set, then header, gameNo, memberNo, opponent and
 * socialPoint. A field added to one of the three methods must be added at the same position in the
 * other two.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;




namespace RENRELIA.nomad_1_3
{
public sealed class ReqAddSocialPoint : IMessage
{
	public ReqHeader header = new ReqHeader();
	public int gameNo;
	public long memberNo;
	public long opponent;
	public int socialPoint;
	
	public  const int nMsgID = 184917242;
	/// <summary>
	/// When true, the identifier is left out of the length, the output and the input, so the writer
	/// and the reader must set it the same way before Save or Load.
	/// </summary>
	private bool bSubMessageFlag = false;
	
	public ReqAddSocialPoint()
	{
	}
	
	public override int GetID()
	{
		return nMsgID;
	}
	
	public override string GetName()
	{
		return "ReqAddSocialPoint";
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
		// BinaryWriter writes the int in little-endian order, so it is converted to network order
		// first and goes out big-endian.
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
			if (__msgID__ != nMsgID) throw new XDRException("ReqAddSocialPoint.Load() - Invalid message identifier");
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
