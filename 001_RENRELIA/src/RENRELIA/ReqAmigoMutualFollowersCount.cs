/*
 * Defines a request message carrying a nested request header and four UTF-8 strings, and moves it
 * to and from a binary stream. GetLength, Save and Load take the fields in one fixed order:
 * identifier when standalone, header, serviceDomain, oauthProvider, gameNo, memberNo. Changing
 * that order or the field set in one method without the others would break the framing. A private
 * sub-message flag, shared by the three, decides whether the identifier appears.
 */
namespace RENRELIA
{
namespace nomad_1_3
{
public sealed class ReqAmigoMutualFollowersCount : XDR.IMessage
{
	/// <summary>
	/// Compared against the first int read by Load, after conversion from network order.
	/// </summary>
	public const int nMsgID = 14543674;
	/// <summary>
	/// Starts false, so the message carries its identifier until SetSubMessageFlag(true) is called;
	/// sender and receiver must match.
	/// </summary>
	private bool bSubMessageFlag;

	public ReqHeader header = new ReqHeader();
	#region RequestCommon
	public string serviceDomain;
	public string oauthProvider;
	public string gameNo;
	public string memberNo;

	public ReqAmigoMutualFollowersCount()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "ReqAmigoMutualFollowersCount";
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

		return n;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// The identifier goes out in big-endian order, matching the NetworkToHostOrder read in
			// Load.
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
			// The check happens before the header is read, so a failed load does not change any
			// field.
			if (n != nMsgID)
			{
				throw new XDR.XDRException("ReqAmigoMutualFollowersCount.Load() - Invalid message identifier");
			}
		}

		// The header is read at the same point where Save wrote it, right after the optional
		// identifier and before the strings.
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
