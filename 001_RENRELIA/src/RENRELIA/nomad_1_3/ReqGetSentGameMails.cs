/*
 * Serializes a paged query for sent mails: a header, a game number, a sender member number, a
 * content type, a mail-number offset and a count, with ints and longs interleaved. GetLength, Save
 * and Load must visit these fields in the same order, because the stream carries no field tags and
 * a swapped int and long would shift every later read. The sub-message flag governs the optional
 * 4-byte message ID in front of the data in all three methods.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetSentGameMails : IMessage
	{
		public const int nMsgID = (int) 174148218;
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public int gameNo;
		public long senderMemberNo;
		public int contentType;
		public long mailNoOffset;
		public int count;


		public ReqGetSentGameMails() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqGetSentGameMails"; }
		
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag)
			{
				nLen += Serializer.GetIntLength(nMsgID); // 4 messageID
			}
			nLen += Serializer.GetMessageLength(header); // message
			nLen += Serializer.GetIntLength(gameNo); // 4 int
			nLen += Serializer.GetLongLength(senderMemberNo); // 8 long
			nLen += Serializer.GetIntLength(contentType); // 4 int
			nLen += Serializer.GetLongLength(mailNoOffset); // 8 long
			nLen += Serializer.GetIntLength(count); // 4 int
			// The fixed part after the header is 4 + 8 + 4 + 8 + 4 = 28 bytes, plus 4 for the ID
			// when the flag is cleared.
			return nLen;
		}
		
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveInt(stream, gameNo);
			Serializer.SaveLong(stream, senderMemberNo);
			Serializer.SaveInt(stream, contentType);
			Serializer.SaveLong(stream, mailNoOffset);
			Serializer.SaveInt(stream, count);
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A mismatch throws XDRException before the header is read.
				if (msgId != nMsgID)
				{
					throw new XDRException("ReqGetSentGameMails.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			gameNo = Serializer.LoadInt(stream);
			senderMemberNo = Serializer.LoadLong(stream);
			contentType = Serializer.LoadInt(stream);
			mailNoOffset = Serializer.LoadLong(stream);
			count = Serializer.LoadInt(stream);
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
