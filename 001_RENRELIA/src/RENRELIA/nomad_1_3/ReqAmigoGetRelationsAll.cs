/*
 * Builds a request from a ReqHeader, four strings and a list of opponent strings, and turns it
 * into bytes and back. The fields follow an optional message ID in a fixed sequence: header,
 * serviceDomain, oauthProvider, gameNo, memberNo, then a count and that many strings. GetLength,
 * Save and Load must keep this sequence identical. The private sub-message flag, set through
 * SetSubMessageFlag, controls in all three methods whether the ID is present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoGetRelationsAll : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// This value is compared with the first integer Load reads, and a mismatch throws an
		/// XDRException.
		/// </summary>
		public const int nMsgID = 148110698;
		private bool bSubMessageFlag;

		public ReqHeader header = new ReqHeader();
		public string serviceDomain;
		public string oauthProvider;
		public string gameNo;
		public string memberNo;
		public List<string> opponents = new List<string>();

		public ReqAmigoGetRelationsAll()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoGetRelationsAll";
		}

		public override int GetLength()
		{
			int nLen = 0;
			// The ID is included only when Save would write it, so the two stay in step.
			if (false == bSubMessageFlag) {
				nLen += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLen += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(oauthProvider, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(gameNo, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(memberNo, "utf-8"); 
			nLen += 4; // List Length
			// After the count slot, each entry adds its own encoded size; an empty list
			// contributes just the count.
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
			// The list size is written before the elements so Load can size its loop. Three
			// opponents give 00 00 00 03 on a little-endian host, followed by three strings.
			stream.Write((int)IPAddress.HostToNetworkOrder(opponents.Count));
			foreach (string elem in opponents) {
				RENRELIA.XDR.Translator.Serializer.SaveString(stream, elem, "utf-8");
			}
		}

		public override void Load(BinaryReader stream)
		{
			// If the flag is set, nothing is read here and the stream must start at the header.
			if (false == bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nId != nMsgID) {
					throw new XDRException("ReqAmigoGetRelationsAll.Load() - Invalid message identifier");
				}
			}
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oauthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			memberNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			// The list is emptied first so that reloading an instance replaces its entries instead
			// of accumulating them.
			opponents.Clear();
			int nOpponentsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A zero or negative count leaves the list empty, because the loop body never runs.
			for (int i = 0; i < nOpponentsCount; ++i) {
				string elem = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
				opponents.Add(elem);
			}
		}

		/// <summary>
		/// The same setting must be used when writing and when reading. Otherwise one side expects
		/// a 4-byte ID that the other side did not produce.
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
