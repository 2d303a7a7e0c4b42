/*
 * Converts a request made of a ReqHeader, four strings and a counted list of opponent strings to
 * and from a binary stream. An optional message ID comes first, then the header, serviceDomain,
 * oauthProvider, gameNo, memberNo, the list count and the list entries. GetLength, Save and Load
 * follow this same order, so changing one of them means changing all three. The private
 * sub-message flag decides in each method whether the ID is included.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoSetFollowers : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// If the flag is false and the leading integer is not this value, Load throws an
		/// XDRException.
		/// </summary>
		public const int nMsgID = 127700906;
		private bool bSubMessageFlag;

		public ReqHeader header = new ReqHeader();
		public string serviceDomain;
		public string oauthProvider;
		public string gameNo;
		public string memberNo;
		public List<string> opponents = new List<string>();

		public ReqAmigoSetFollowers()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoSetFollowers";
		}

		public override int GetLength()
		{
			int nLen = 0;
			// The same condition as in Save keeps the reported length equal to the bytes written.
			if (false == bSubMessageFlag) {
				nLen += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLen += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(oauthProvider, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(gameNo, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(memberNo, "utf-8"); 
			nLen += 4; // List Length
			// The loop sums the encoded size of every entry; with no opponents, only the count
			// slot is counted.
			foreach (string elem in opponents) {
				nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(elem, "utf-8"); 
			}
			return nLen;
		}

		public override void Save(BinaryWriter stream)
		{
			if (false == bSubMessageFlag) {
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			}
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oauthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, gameNo, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, memberNo, "utf-8");
			// Writing the count ahead of the strings lets Load know where the list ends. An empty
			// list writes a count of zero and no strings.
			stream.Write((int)IPAddress.HostToNetworkOrder(opponents.Count));
			foreach (string elem in opponents) {
				RENRELIA.XDR.Translator.Serializer.SaveString(stream, elem, "utf-8");
			}
		}

		public override void Load(BinaryReader stream)
		{
			// With the flag set no ID is consumed, so the first bytes are read as the header.
			if (false == bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nId != nMsgID) {
					throw new XDRException("ReqAmigoSetFollowers.Load() - Invalid message identifier");
				}
			}
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oauthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			memberNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			// Clearing before the read means entries from an earlier Load or from the caller do
			// not survive.
			opponents.Clear();
			int nOpponentsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A count of zero or below reads nothing, so the list stays empty.
			for (int i = 0; i < nOpponentsCount; ++i) {
				string elem = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
				opponents.Add(elem);
			}
		}

		/// <summary>
		/// The writer and the reader must agree on this flag, because it changes where the header
		/// starts in the stream.
		/// </summary>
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
