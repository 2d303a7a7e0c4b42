/*
 * Encodes a paged request made of a request header, a member number, an offset and a count. Save
 * writes these fields in that order and Load reads them back in the same order. GetLength adds
 * their sizes in that order too. The message identifier leads the encoding only when the object is
 * not flagged as a sub-message.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetLineFriendList : IMessage
	{
		public const int nMsgID	= 118014154;
		private bool bSubMessageFlag;

		public ReqHeader header	= new ReqHeader();
		public long memberNo;
		public int offset;
		public int count;

		public ReqGetLineFriendList()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetLineFriendList";
		}

		public override int GetLength()
		{
			int length = 0;
			// The identifier is counted only for a top-level message, in step with the same
			// condition in Save and Load.
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(ReqGetLineFriendList.nMsgID);
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetLongLength(this.memberNo);
			length += Serializer.GetIntLength(this.offset);
			length += Serializer.GetIntLength(this.count);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(ReqGetLineFriendList.nMsgID));
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, this.memberNo);
			Serializer.SaveInt(stream, this.offset);
			Serializer.SaveInt(stream, this.count);
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A different identifier throws XDRException, so no fields are read from a stream
				// that holds another message.
				if (nCheck != ReqGetLineFriendList.nMsgID) throw new XDRException("ReqGetLineFriendList.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, header);
			this.memberNo = Serializer.LoadLong(stream);
			// Offset is read before count, matching Save; swapping the two would exchange their
			// values without any error.
			this.offset = Serializer.LoadInt(stream);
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
