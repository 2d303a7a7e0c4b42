/*
 * Encodes a request that carries a text message: a request header, sender and receiver member
 * numbers, a content type int and the content as a UTF-8 string. Save writes these fields in that
 * order and Load reads them back in the same order. GetLength sums their sizes in that order. The
 * identifier is present only when the object is not flagged as a sub-message.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqSendMsg : IMessage
	{
		public const int nMsgID	= 34329642;
		private bool bSubMessageFlag;

		public ReqHeader header	= new ReqHeader();
		public long senderMemberNo;
		public long receiverMemberNo;
		public int messageContentType;
		public string messageContent;

		public ReqSendMsg()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqSendMsg";
		}

		public override int GetLength()
		{
			int length = 0;
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(ReqSendMsg.nMsgID);
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetLongLength(this.senderMemberNo);
			length += Serializer.GetLongLength(this.receiverMemberNo);
			length += Serializer.GetIntLength(this.messageContentType);
			// The content size depends on its UTF-8 encoding, where non-ASCII characters take more
			// than one byte each, so the same encoding name is passed here and to SaveString.
			length += Serializer.GetStringLength(this.messageContent, "utf-8");
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(ReqSendMsg.nMsgID));
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, this.senderMemberNo);
			// Sender is written before receiver; both are longs, so Load must keep this order or
			// the two would be swapped without any error.
			Serializer.SaveLong(stream, this.receiverMemberNo);
			Serializer.SaveInt(stream, this.messageContentType);
			Serializer.SaveString(stream, this.messageContent, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A mismatch throws XDRException before any field is read.
				if (nCheck != ReqSendMsg.nMsgID) throw new XDRException("ReqSendMsg.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, header);
			this.senderMemberNo = Serializer.LoadLong(stream);
			this.receiverMemberNo = Serializer.LoadLong(stream);
			this.messageContentType = Serializer.LoadInt(stream);
			// The string is read with the same UTF-8 encoding used to save it.
			this.messageContent = Serializer.LoadString(stream, "utf-8");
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
