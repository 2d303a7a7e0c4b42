/*
 * Encodes a request that holds only a request header, preceded by its message identifier unless it
 * is flagged as a sub-message. GetLength, Save and Load all follow this two-part layout.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetGameMateLimitCount : IMessage
	{
		public const int nMsgID	= 81574890;
		private bool bSubMessageFlag;

		public ReqHeader header	= new ReqHeader();

		public ReqGetGameMateLimitCount()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetGameMateLimitCount";
		}

		public override int GetLength()
		{
			int length = 0;
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(ReqGetGameMateLimitCount.nMsgID);
			length += Serializer.GetMessageLength(header);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(ReqGetGameMateLimitCount.nMsgID));
			Serializer.SaveMessage(stream, header);
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				// The identifier is read as big-endian and compared; any other value throws
				// XDRException and the header is left unread.
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nCheck != ReqGetGameMateLimitCount.nMsgID) throw new XDRException("ReqGetGameMateLimitCount.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, header);
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
}
