/*
 * Defines a request message that carries a nested request header, four UTF-8 strings and a
 * variable-length list of UTF-8 strings, and serializes it to and from a binary stream. The list
 * is framed as a 4-byte big-endian count followed by each string in order. GetLength, Save and
 * Load must agree on that framing and on the field order, or the sizes and reads drift. The
 * private sub-message flag decides in all three whether a leading message identifier is present.
 */
using System.Collections.Generic;

namespace RENRELIA
{
namespace nomad_1_3
{
public sealed class ReqAmigoBlockMates : XDR.IMessage
{
	public const int nMsgID = 17777194;
	/// <summary>
	/// Starts false, so the identifier is counted, written and checked until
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
	/// Created up front so GetLength, Save and Load can enumerate it at once; Load refills this
	/// same instance instead of replacing it.
	/// </summary>
	public List<string> opponents = new List<string>();

	public ReqAmigoBlockMates()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "ReqAmigoBlockMates";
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
		// These 4 bytes account for the count that Save writes with BinaryWriter.Write(int). An
		// empty list still adds these 4 bytes, and a list of two entries adds 4 plus both strings'
		// lengths.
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
		// The count precedes the entries so that Load knows how many strings to read.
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
				throw new XDR.XDRException("ReqAmigoBlockMates.Load() - Invalid message identifier");
			}
		}

		XDR.Translator.Serializer.LoadMessage(stream, header);

		serviceDomain = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		oauthProvider = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		gameNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		memberNo = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		// Clearing first stops a reused instance from keeping entries from an earlier load.
		opponents.Clear();
		// The count is read once and converted from network order; zero or a negative value runs
		// the loop no times and leaves the list empty.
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
