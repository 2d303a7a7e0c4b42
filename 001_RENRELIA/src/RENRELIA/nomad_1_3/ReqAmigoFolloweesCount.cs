/*
 * Serializes a request made of a ReqHeader and four strings (serviceDomain, oauthProvider, gameNo,
 * memberNo), with no list or numeric payload. GetLength, Save and Load walk these fields in one
 * fixed order after an optional message ID, so the size GetLength reports matches what Save
 * writes. The private sub-message flag decides in all three methods whether that ID is present.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoFolloweesCount : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Save writes this value first and Load checks it first; a mismatch throws an XDRException
		/// before the header is touched.
		/// </summary>
		public const int nMsgID = 31725562;
		private bool bSubMessageFlag;

		public ReqHeader header = new ReqHeader();
		public string serviceDomain;
		public string oauthProvider;
		public string gameNo;
		public string memberNo;

		public ReqAmigoFolloweesCount()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoFolloweesCount";
		}

		public override int GetLength()
		{
			int nLen = 0;
			// The ID is counted only in the case where Save would also write it.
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
				// The ID is converted to network order before writing, and Load applies
				// NetworkToHostOrder to undo it.
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			}
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oauthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, gameNo, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, memberNo, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			// With the flag set this check is skipped, and the stream must begin at the header.
			if (false == bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nId != nMsgID) {
					throw new XDRException("ReqAmigoFolloweesCount.Load() - Invalid message identifier");
				}
			}
			// The strings are read back in exactly the order Save wrote them; reordering either
			// side misaligns every later field.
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
