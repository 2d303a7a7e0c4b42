/*
 * Serializes a request with a header and three longs: a mail number, a sender member number and a
 * receiver member number. GetLength, Save and Load visit them in that order, preceded by the
 * 4-byte message ID unless the sub-message flag is set, so both sides must agree on the flag.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqModifyGameMailReceivedTime2 : IMessage
	{
		public const int nMsgID = (int) 211817418;
		/// <summary>
		/// Starts false in the constructor and changes only through SetSubMessageFlag.
		/// </summary>
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public long mailNo;
		public long senderMemberNo;
		public long receiverMemberNo;


		public ReqModifyGameMailReceivedTime2() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqModifyGameMailReceivedTime2"; }
		
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag)
			{
				nLen += Serializer.GetIntLength(nMsgID); // 4 messageID
			}
			nLen += Serializer.GetMessageLength(header); // message
			nLen += Serializer.GetLongLength(mailNo); // 8 long
			nLen += Serializer.GetLongLength(senderMemberNo); // 8 long
			nLen += Serializer.GetLongLength(receiverMemberNo); // 8 long
			// Returns 4 + header length + 24 with the flag cleared, and header length + 24 with it
			// set.
			return nLen;
		}
		
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, mailNo);
			Serializer.SaveLong(stream, senderMemberNo);
			Serializer.SaveLong(stream, receiverMemberNo);
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				// The ID is converted from network byte order before the comparison, mirroring
				// HostToNetworkOrder in Save; a mismatch throws XDRException.
				int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new XDRException("ReqModifyGameMailReceivedTime2.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			mailNo = Serializer.LoadLong(stream);
			senderMemberNo = Serializer.LoadLong(stream);
			receiverMemberNo = Serializer.LoadLong(stream);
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
