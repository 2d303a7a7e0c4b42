/*
 * Defines a request message that holds a nested request header and four UTF-8 strings, and turns
 * it into bytes on a binary stream and back. GetLength, Save and Load visit the same fields in the
 * same order. That keeps the predicted size, the bytes written and the bytes read in step, so any
 * field that is added or moved must change in all three. The private sub-message flag, shared by
 * those methods, decides whether a leading message identifier is counted, written and checked.
 */
namespace RENRELIA
{
namespace nomad_1_3
{
public sealed class ReqAmigoBlockMateCount : XDR.IMessage
{
	/// <summary>
	/// Written first when the message stands alone; Load rejects any stream whose first big-endian
	/// int is not this value.
	/// </summary>
	public const int nMsgID = 85084970;
	/// <summary>
	/// Starts false, so a new instance is framed with its identifier until SetSubMessageFlag(true)
	/// is called; both ends must agree on it.
	/// </summary>
	private bool bSubMessageFlag;

	public ReqHeader header = new ReqHeader();
	#region RequestCommon
	public string serviceDomain;
	public string oauthProvider;
	public string gameNo;
	public string memberNo;

	public ReqAmigoBlockMateCount()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "ReqAmigoBlockMateCount";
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
			// HostToNetworkOrder followed by BinaryWriter's little-endian Write puts the
			// identifier on the wire in big-endian order, which the NetworkToHostOrder read in
			// Load undoes.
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
			// The check runs before the header or any string is read, so a mismatch throws while
			// every field still holds its earlier value.
			if (n != nMsgID)
			{
				throw new XDR.XDRException("ReqAmigoBlockMateCount.Load() - Invalid message identifier");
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
