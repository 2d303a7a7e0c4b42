/*
 * Serializes a request holding a header, a UTF-8 target option and three longs for a mail number,
 * a sender member number and a receiver member number. Save writes them in the order GetLength
 * sums them, and Load reads them back in that same order after optionally writing or checking the
 * 4-byte message ID. When the sub-message flag is set, all three methods leave that ID out.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqDeleteGameMail2 : IMessage
	{
		public const int nMsgID = (int) 30891066;
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public string targetOption;
		public long mailNo;
		public long senderMemberNo;
		public long receiverMemberNo;


		public ReqDeleteGameMail2() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqDeleteGameMail2"; }
		
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag)
			{
				nLen += Serializer.GetIntLength(nMsgID); // 4 messageID
			}
			nLen += Serializer.GetMessageLength(header); // message
			nLen += Serializer.GetStringLength(targetOption, "utf-8"); // string
			nLen += Serializer.GetLongLength(mailNo); // 8 long
			nLen += Serializer.GetLongLength(senderMemberNo); // 8 long
			nLen += Serializer.GetLongLength(receiverMemberNo); // 8 long
			// Without the ID the total is the header length plus the string length plus 24 bytes
			// for the three longs; with the ID it is 4 more.
			return nLen;
		}
		
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveString(stream, targetOption, "utf-8");
			Serializer.SaveLong(stream, mailNo);
			Serializer.SaveLong(stream, senderMemberNo);
			Serializer.SaveLong(stream, receiverMemberNo);
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A mismatched leading ID throws XDRException before any field is read, so the
				// header and the other fields keep their previous values.
				if (msgId != nMsgID)
				{
					throw new XDRException("ReqDeleteGameMail2.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			targetOption = Serializer.LoadString(stream, "utf-8");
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
