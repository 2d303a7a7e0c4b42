/*
 * Serializes a request made of a ReqHeader, four strings and two longs, offsetNum followed by
 * count. GetLength, Save and Load visit the fields in the same order after an optional leading
 * message ID. The private sub-message flag, changed through SetSubMessageFlag, decides in all
 * three methods whether that ID is included.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoFolloweesList : RENRELIA.XDR.IMessage
	{
		public const int nMsgID = 77937290;
		private bool bSubMessageFlag;

		public ReqHeader header = new ReqHeader();
		public string serviceDomain;
		public string oauthProvider;
		public string gameNo;
		public string memberNo;
		/// <summary>
		/// Neither offsetNum nor count is checked here; any long value, including a negative one,
		/// is serialized as given.
		/// </summary>
		public long offsetNum;
		public long count;

		public ReqAmigoFolloweesList()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoFolloweesList";
		}

		public override int GetLength()
		{
			int nLen = 0;
			// The ID is counted only when the flag is false, matching the condition in Save and
			// Load.
			if (false == bSubMessageFlag) {
				nLen += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLen += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(oauthProvider, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(gameNo, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetStringLength(memberNo, "utf-8"); 
			nLen += RENRELIA.XDR.Translator.Serializer.GetLongLength(offsetNum);
			nLen += RENRELIA.XDR.Translator.Serializer.GetLongLength(count);
			return nLen;
		}

		public override void Save(BinaryWriter stream)
		{
			if (false == bSubMessageFlag) {
				// On a little-endian host the byte swap from HostToNetworkOrder puts the ID on the
				// stream big-endian.
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			}
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oauthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, gameNo, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, memberNo, "utf-8");
			// offsetNum goes before count, and Load reads them in the same order; swapping these
			// two lines alone would silently exchange the values on the reading side.
			RENRELIA.XDR.Translator.Serializer.SaveLong(stream, offsetNum);
			RENRELIA.XDR.Translator.Serializer.SaveLong(stream, count);
		}

		public override void Load(BinaryReader stream)
		{
			if (false == bSubMessageFlag) {
				// NetworkToHostOrder reverses the byte swap Save applied, so the comparison works
				// on the host-order value.
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nId != nMsgID) {
					throw new XDRException("ReqAmigoFolloweesList.Load() - Invalid message identifier");
				}
			}
			// After the ID check the fields are read in Save's order: header, four strings, then
			// the two longs.
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oauthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			memberNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			offsetNum = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
			count = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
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
