/*
 * Builds a request from a ReqHeader, four strings and a list of opponent strings, and converts it
 * to and from a binary stream. GetLength, Save and Load handle the same fields in the same order:
 * the optional message ID, the header, serviceDomain, oauthProvider, gameNo, memberNo, and then
 * the counted list. A field that is added or moved must therefore change in all three methods. The
 * private sub-message flag, set through SetSubMessageFlag, decides in each of them whether the
 * leading message ID is counted, written and checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoDismissFollowers : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Load reads the leading 4-byte value and compares it with this ID; any other value makes
		/// it throw before a single field is read.
		/// </summary>
		public const int nMsgID = 17539418;
		private bool bSubMessageFlag;

		public ReqHeader header = new ReqHeader();
		public string serviceDomain;
		public string oauthProvider;
		public string gameNo;
		public string memberNo;
		public List<string> opponents = new List<string>();

		public ReqAmigoDismissFollowers()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoDismissFollowers";
		}

		public override int GetLength()
		{
			int nLen = 0;
			// This uses the same test as Save, so the computed size matches the number of bytes
			// Save actually writes.
			if (false == bSubMessageFlag) {
				nLen += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLen += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(oauthProvider, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(gameNo, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(memberNo, "utf-8"); 
			nLen += 4; // List Length
			// Each opponent adds its own encoded size after the count slot; with an empty list
			// only the 4-byte count remains.
			foreach (string elem in opponents) {
				nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(elem, "utf-8"); 
			}
			return nLen;
		}

		public override void Save(BinaryWriter stream)
		{
			if (false == bSubMessageFlag) {
				// HostToNetworkOrder reorders the bytes before BinaryWriter.Write(int), so on a
				// little-endian host the ID goes out big-endian.
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			}
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oauthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, gameNo, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, memberNo, "utf-8");
			// The count comes first so that Load knows how many strings follow. For two opponents
			// on a little-endian host this writes 00 00 00 02, then the two strings.
			stream.Write((int)IPAddress.HostToNetworkOrder(opponents.Count));
			foreach (string elem in opponents) {
				RENRELIA.XDR.Translator.Serializer.SaveString(stream, elem, "utf-8");
			}
		}

		public override void Load(BinaryReader stream)
		{
			// When the flag is set, no ID is read, so the stream must already be positioned at the
			// header.
			if (false == bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nId != nMsgID) {
					throw new XDRException("ReqAmigoDismissFollowers.Load() - Invalid message identifier");
				}
			}
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oauthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			memberNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			// Clearing first means a reused instance gets a new list instead of having the new
			// entries appended to the old ones.
			opponents.Clear();
			int nOpponentsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A count of zero or less reads no strings and leaves the list empty.
			for (int i = 0; i < nOpponentsCount; ++i) {
				string elem = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
				opponents.Add(elem);
			}
		}

		/// <summary>
		/// GetLength, Save and Load all read this flag. The writer and the reader must use the same
		/// setting, or the reader treats header bytes as an ID or leaves the ID unread.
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
