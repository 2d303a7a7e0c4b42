/*
 * Defines a request message that holds a nested request header, four UTF-8 strings and two 64-bit
 * numbers, and serializes it to and from a binary stream. The three serialization methods follow
 * one sequence: identifier when standalone, header, serviceDomain, oauthProvider, gameNo,
 * memberNo, offsetNum, count. Any change to that sequence must be made in GetLength, Save and Load
 * together. A private sub-message flag read by all three decides whether the leading identifier is
 * present.
 */
namespace RENRELIA
{
namespace nomad_1_3
{
public sealed class ReqAmigoMutualFollowersList : XDR.IMessage
{
	public const int nMsgID = 156074970;
	/// <summary>
	/// False by default, so the identifier is counted, written and checked until
	/// SetSubMessageFlag(true) is called.
	/// </summary>
	private bool bSubMessageFlag;

	public ReqHeader header = new ReqHeader();
	#region RequestCommon
	public string serviceDomain;
	public string oauthProvider;
	public string gameNo;
	public string memberNo;
	/// <summary>
	/// Written and read as a long through SaveLong and LoadLong, after the strings.
	/// </summary>
	public long offsetNum;
	public long count;

	public ReqAmigoMutualFollowersList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "ReqAmigoMutualFollowersList";
	}
	#endregion
	public override int GetLength()
	{
		int n = 0;

		if (!bSubMessageFlag)
		{
			n += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}

		n += XDR.Translator.Serializer.GetMessageLength(header);

		n += XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8");
		n += XDR.Translator.Serializer.GetStringLength(oauthProvider, "utf-8");
		n += XDR.Translator.Serializer.GetStringLength(gameNo, "utf-8");
		n += XDR.Translator.Serializer.GetStringLength(memberNo, "utf-8");
		// The two longs follow the strings, mirroring the order in which Save writes them.
		n += XDR.Translator.Serializer.GetLongLength(offsetNum);
		n += XDR.Translator.Serializer.GetLongLength(count);

		return n;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// Byte order is swapped to big-endian before writing so that Load can undo it with
			// NetworkToHostOrder.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		XDR.Translator.Serializer.SaveMessage(stream, header);

		XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, oauthProvider, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, gameNo, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, memberNo, "utf-8");
		XDR.Translator.Serializer.SaveLong(stream, offsetNum);
		XDR.Translator.Serializer.SaveLong(stream, count);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int n;
			n = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Thrown before any field is read, so a mismatch leaves the message as it was.
			if (n != nMsgID)
			{
				throw new XDR.XDRException("ReqAmigoMutualFollowersList.Load() - Invalid message identifier");
			}
		}

		XDR.Translator.Serializer.LoadMessage(stream, header);

		serviceDomain = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		oauthProvider = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		gameNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		memberNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		// Read in the same order Save wrote them; if these two lines were swapped, offsetNum and
		// count would trade values.
		offsetNum = XDR.Translator.Serializer.LoadLong(stream);
		count = XDR.Translator.Serializer.LoadLong(stream);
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
