/*
 * Defines a request message that holds a nested request header followed by four UTF-8 strings, and
 * serializes it to and from a binary stream. GetLength adds up the same fields that Save writes
 * and Load reads, in the same order, so the three must change together. A private sub-message flag
 * decides in each of them whether a leading message identifier is counted, written and checked.
 */
namespace RENRELIA
{
namespace nomad_1_3
{
public sealed class ReqAmigoGetMatesLimitCount : XDR.IMessage
{
	/// <summary>
	/// Written first as a big-endian int when the message stands alone; Load throws if the stream
	/// starts with anything else.
	/// </summary>
	public const int nMsgID = 229963754;
	/// <summary>
	/// False after construction, so the identifier framing is on until SetSubMessageFlag(true) is
	/// called.
	/// </summary>
	private bool bSubMessageFlag;

	public ReqHeader header = new ReqHeader();
	#region RequestCommon
	public string serviceDomain;
	public string oauthProvider;
	public string gameNo;
	public string memberNo;

	public ReqAmigoGetMatesLimitCount()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "ReqAmigoGetMatesLimitCount";
	}
	#endregion
	public override int GetLength()
	{
		int n = 0;

		if (!bSubMessageFlag)
		{
			// Counted only when Save will actually write the identifier, so the length matches the
			// bytes produced.
			n += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}

		n += XDR.Translator.Serializer.GetMessageLength(header);

		n += XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8");
		n += XDR.Translator.Serializer.GetStringLength(oauthProvider, "utf-8");
		n += XDR.Translator.Serializer.GetStringLength(gameNo, "utf-8");
		n += XDR.Translator.Serializer.GetStringLength(memberNo, "utf-8");

		return n;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// HostToNetworkOrder reverses the bytes on a little-endian host before BinaryWriter
			// writes them, which yields big-endian output.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		XDR.Translator.Serializer.SaveMessage(stream, header);

		XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, oauthProvider, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, gameNo, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, memberNo, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int n;
			n = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A mismatch throws before the header or strings are read, so a failed load leaves
			// every field unchanged.
			if (n != nMsgID)
			{
				throw new XDR.XDRException("ReqAmigoGetMatesLimitCount.Load() - Invalid message identifier");
			}
		}

		XDR.Translator.Serializer.LoadMessage(stream, header);

		serviceDomain = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		oauthProvider = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		gameNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		memberNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
	}

	#region RequestCommon
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
	#endregion
}
} // namespace nomad_1_3
} // namespace RENRELIA
