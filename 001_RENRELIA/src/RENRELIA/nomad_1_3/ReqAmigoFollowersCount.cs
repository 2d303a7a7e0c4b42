/*
 * Converts a request of a ReqHeader plus serviceDomain, oauthProvider, gameNo and memberNo strings
 * to and from a binary stream. An optional message ID comes first, then each field in turn.
 * GetLength, Save and Load share that sequence so the predicted size and the bytes produced agree.
 * The private sub-message flag, read by all three methods, controls whether the ID is part of the
 * stream.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoFollowersCount : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// The leading integer must equal this value when the flag is false; otherwise Load throws
		/// an XDRException.
		/// </summary>
		public const int nMsgID = 205804138;
		private bool bSubMessageFlag;

		public ReqHeader header = new ReqHeader();
		public string serviceDomain;
		public string oauthProvider;
		public string gameNo;
		public string memberNo;

		public ReqAmigoFollowersCount()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoFollowersCount";
		}

		public override int GetLength()
		{
			int nLen = 0;
			// Skipping the ID here keeps the size equal to what Save emits when the flag is set.
			if (false == bSubMessageFlag) {
				nLen += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLen += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(oauthProvider, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(gameNo, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(memberNo, "utf-8"); 
			return nLen;
		}

		public override void Save(BinaryWriter stream)
		{
			if (false == bSubMessageFlag) {
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			}
			// The header is written before the strings, so a reader must consume it first.
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oauthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, gameNo, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, memberNo, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			// When the flag is true no ID is expected, and the first bytes are taken as the
			// header.
			if (false == bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nId != nMsgID) {
					throw new XDRException("ReqAmigoFollowersCount.Load() - Invalid message identifier");
				}
			}
			// The order here mirrors Save; a field added on one side only would shift all later
			// reads.
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oauthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			memberNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");

		}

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
