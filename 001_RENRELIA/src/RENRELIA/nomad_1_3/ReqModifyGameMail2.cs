/*
 * Serializes a request with a header, a mail number, sender and receiver member numbers, a content
 * type and a UTF-8 content string. GetLength adds their sizes, Save writes them and Load reads
 * them, each in the same order. A change to the order in one method must be mirrored in the other
 * two, or the reader will misalign. The 4-byte message ID leads the data only while the
 * sub-message flag is false.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqModifyGameMail2 : IMessage
	{
		public const int nMsgID = (int) 220844154;
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public long mailNo;
		public long senderMemberNo;
		public long receiverMemberNo;
		public int contentType;
		public string content;


		public ReqModifyGameMail2() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqModifyGameMail2"; }
		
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
			nLen += Serializer.GetIntLength(contentType); // 4 int
			nLen += Serializer.GetStringLength(content, "utf-8"); // string
			// The fixed part after the header is three longs and one int, 3 × 8 + 4 = 28 bytes,
			// followed by the string's length, plus 4 for the ID when it is written.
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
			Serializer.SaveInt(stream, contentType);
			Serializer.SaveString(stream, content, "utf-8");
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					// This is raised on an ID mismatch before any field is read.
					throw new XDRException("ReqModifyGameMail2.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			mailNo = Serializer.LoadLong(stream);
			senderMemberNo = Serializer.LoadLong(stream);
			receiverMemberNo = Serializer.LoadLong(stream);
			contentType = Serializer.LoadInt(stream);
			content = Serializer.LoadString(stream, "utf-8");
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
