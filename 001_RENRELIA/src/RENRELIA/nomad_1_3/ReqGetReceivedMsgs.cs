/*
 * Encodes a request made of a request header, a receiver member number, a starting message number
 * and a count. Save writes these fields in that order and Load reads them back in the same order.
 * GetLength adds their sizes in that order. The identifier leads the encoding only when the object
 * is not flagged as a sub-message.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetReceivedMsgs : IMessage
	{
		public const int nMsgID	= 247729642;
		private bool bSubMessageFlag;

		public ReqHeader header	= new ReqHeader();
		public long receiverMemberNo;
		public long beginMessageNo;
		public int count;

		public ReqGetReceivedMsgs()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetReceivedMsgs";
		}

		public override int GetLength()
		{
			int length = 0;
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(ReqGetReceivedMsgs.nMsgID);
			length += Serializer.GetMessageLength(header);
			// Both member and message numbers are longs, counted in the same order as Save writes
			// them.
			length += Serializer.GetLongLength(this.receiverMemberNo);
			length += Serializer.GetLongLength(this.beginMessageNo);
			length += Serializer.GetIntLength(this.count);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			// For a sub-message the identifier is left out, so the enclosing encoding must not
			// expect it.
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(ReqGetReceivedMsgs.nMsgID));
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, this.receiverMemberNo);
			Serializer.SaveLong(stream, this.beginMessageNo);
			Serializer.SaveInt(stream, this.count);
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A mismatch throws XDRException before the header is read.
				if (nCheck != ReqGetReceivedMsgs.nMsgID) throw new XDRException("ReqGetReceivedMsgs.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, header);
			this.receiverMemberNo = Serializer.LoadLong(stream);
			this.beginMessageNo = Serializer.LoadLong(stream);
			// The count is read last, after the two longs, matching its position in Save.
			this.count = Serializer.LoadInt(stream);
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
