/*
 * Defines a request message holding a nested request header, four UTF-8 strings and a list of
 * UTF-8 strings, and converts it to and from bytes on a binary stream. The three serialization
 * methods share one field order and one list framing: a 4-byte big-endian entry count, then each
 * string. If one method changes without the others, the predicted length or the read positions no
 * longer match the written bytes. A private sub-message flag, read by all three, decides whether a
 * leading message identifier is present.
 */
using System.Collections.Generic;

namespace RENRELIA
{
namespace nomad_1_3
{
public sealed class ReqAmigoDeleteProposals : XDR.IMessage
{
	public const int nMsgID = 68700298;
	/// <summary>
	/// Stays false unless SetSubMessageFlag(true) is called, and the writer and reader must set it
	/// the same way.
	/// </summary>
	private bool bSubMessageFlag;

	public ReqHeader header = new ReqHeader();
	#region RequestCommon
	public string serviceDomain;
	public string oauthProvider;
	public string gameNo;
	public string memberNo;
	/// <summary>
	/// Ready to fill at construction; Load clears and reuses this instance.
	/// </summary>
	public List<string> opponents = new List<string>();

	public ReqAmigoDeleteProposals()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "ReqAmigoDeleteProposals";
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
		// The fixed 4 covers the entry count that Save writes as a plain int, so an empty list
		// still takes 4 bytes and one entry takes 4 plus its string length.
		n += 4;
		foreach (string value in opponents)
		{
			n += XDR.Translator.Serializer.GetStringLength(value, "utf-8");
		}

		return n;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		XDR.Translator.Serializer.SaveMessage(stream, header);

		XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, oauthProvider, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, gameNo, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, memberNo, "utf-8");
		// Writing the count first lets Load size its loop before any entry is read.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(opponents.Count));
		foreach (string value in opponents)
		{
			XDR.Translator.Serializer.SaveString(stream, value, "utf-8");
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int n;
			n = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (n != nMsgID)
			{
				// A mismatch throws before any field changes.
				throw new XDR.XDRException("ReqAmigoDeleteProposals.Load() - Invalid message identifier");
			}
		}

		XDR.Translator.Serializer.LoadMessage(stream, header);

		serviceDomain = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		oauthProvider = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		gameNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		memberNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		// Clearing here keeps earlier entries from surviving into the newly loaded list.
		opponents.Clear();
		// The count is decoded from network order; a value of zero or less leaves the list empty.
		for (int size = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()), i = 0; i < size; i++)
		{
			string value = XDR.Translator.Serializer.LoadString(stream, "utf-8");
			opponents.Add(value);
		}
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
