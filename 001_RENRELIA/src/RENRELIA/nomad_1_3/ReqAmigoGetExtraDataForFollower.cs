/*
 * Serializes a request made of a ReqHeader and three strings (gameNo, memberNo, opponent), behind
 * an optional message ID. Unlike the requests built around serviceDomain and oauthProvider, it
 * carries neither of those fields. GetLength, Save and Load walk the same sequence, and the
 * private sub-message flag decides in each of them whether the ID is included.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoGetExtraDataForFollower : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Load throws an XDRException when the leading integer differs from this value, unless the
		/// flag is set.
		/// </summary>
		public const int nMsgID = 58203002;
		private bool bSubMessageFlag;

		public ReqHeader header = new ReqHeader();
		public string gameNo;
		public string memberNo;
		public string opponent;

		public ReqAmigoGetExtraDataForFollower()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoGetExtraDataForFollower";
		}

		public override int GetLength()
		{
			int nLen = 0;
			// The ID is counted only in the case where Save would also write it.
			if (false == bSubMessageFlag) {
				nLen += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLen += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(gameNo, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(memberNo, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(opponent, "utf-8"); 
			return nLen;
		}

		public override void Save(BinaryWriter stream)
		{
			if (false == bSubMessageFlag) {
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			}
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			// gameNo, memberNo and opponent follow the header in this fixed order, and Load
			// depends on that order.
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, gameNo, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, memberNo, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, opponent, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			// Setting the flag skips this read, so the stream must start at the header.
			if (false == bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nId != nMsgID) {
					throw new XDRException("ReqAmigoGetExtraDataForFollower.Load() - Invalid message identifier");
				}
			}
			// Load reads the fields in Save's order; a mismatch would shift each string into the
			// wrong field.
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			memberNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			opponent = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");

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
