/*
 * Serializes a request whose only payload is a ReqHeader, optionally preceded by its message ID.
 * The private sub-message flag decides in GetLength, Save and Load whether that ID is counted,
 * written and checked, so the size reduces to the header length plus the ID when the flag is
 * false.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoGetMatesLimitSizeOfExtraData : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// With the flag false, Load requires the stream to begin with this value and throws an
		/// XDRException otherwise.
		/// </summary>
		public const int nMsgID = 224030938;
		private bool bSubMessageFlag;

		public ReqHeader header = new ReqHeader();

		public ReqAmigoGetMatesLimitSizeOfExtraData()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoGetMatesLimitSizeOfExtraData";
		}

		public override int GetLength()
		{
			int nLen = 0;
			if (false == bSubMessageFlag) {
				nLen += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLen += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			return nLen;
		}

		public override void Save(BinaryWriter stream)
		{
			if (false == bSubMessageFlag) {
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			}
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
		}

		public override void Load(BinaryReader stream)
		{
			// With the flag set this check is skipped, and only the header is read.
			if (false == bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nId != nMsgID) {
					throw new XDRException("ReqAmigoGetMatesLimitSizeOfExtraData.Load() - Invalid message identifier");
				}
			}
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);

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
