/*
 * Defines a request message with a nested request header, four UTF-8 strings and two 64-bit
 * numbers, and serializes it to and from a binary stream. GetLength, Save and Load follow one
 * fixed field order: identifier when standalone, header, serviceDomain, oauthProvider, gameNo,
 * memberNo, offsetNum, count. A change to one method's order or field set without the others
 * breaks the framing. The private sub-message flag, read by all three, controls whether the
 * leading identifier is present.
 */
namespace RENRELIA
{
namespace nomad_1_3
{
public sealed class ReqAmigoBlockMateList : XDR.IMessage
{
	public const int nMsgID = 31630538;
	/// <summary>
	/// False after construction, so the identifier is included unless SetSubMessageFlag(true) is
	/// called before GetLength, Save or Load.
	/// </summary>
	private bool bSubMessageFlag;

	public ReqHeader header = new ReqHeader();
	#region RequestCommon
	public string serviceDomain;
	public string oauthProvider;
	public string gameNo;
	public string memberNo;
	/// <summary>
	/// Carried as a long through SaveLong and LoadLong, after the four strings.
	/// </summary>
	public long offsetNum;
	public long count;

	public ReqAmigoBlockMateList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "ReqAmigoBlockMateList";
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
		// The two longs are counted last because Save writes them after every string.
		n += XDR.Translator.Serializer.GetLongLength(offsetNum);
		n += XDR.Translator.Serializer.GetLongLength(count);

		return n;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// The identifier goes out in big-endian byte order, matching the NetworkToHostOrder
			// conversion that Load applies before comparing.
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
			// A wrong identifier throws before the header is read, so none of the fields are
			// changed by a failed load.
			if (n != nMsgID)
			{
				throw new XDR.XDRException("ReqAmigoBlockMateList.Load() - Invalid message identifier");
			}
		}

		XDR.Translator.Serializer.LoadMessage(stream, header);

		serviceDomain = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		oauthProvider = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		gameNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		memberNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		// offsetNum and count are read back in the same order Save wrote them; swapping these two
		// lines would silently exchange their values.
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
