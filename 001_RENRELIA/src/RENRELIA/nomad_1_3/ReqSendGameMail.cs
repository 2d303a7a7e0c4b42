/*
 * Serializes a request to send one mail: a header, a game number, sender and receiver member
 * numbers, a content type and a UTF-8 content string. GetLength, Save and Load handle these in the
 * same order, so any added field must be placed identically in all three. The 4-byte message ID
 * leads the data only when the sub-message flag is false.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqSendGameMail : IMessage
	{
		public const int nMsgID = (int) 228467354;
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public int gameNo;
		public long senderMemberNo;
		public long receiverMemberNo;
		public int contentType;
		public string content;


		public ReqSendGameMail() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqSendGameMail"; }
		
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
			nLen += Serializer.GetLongLength(receiverMemberNo); // 8 long
			nLen += Serializer.GetIntLength(contentType); // 4 int
			nLen += Serializer.GetStringLength(content, "utf-8"); // string
			// The fixed part after the header is 4 + 8 + 8 + 4 = 24 bytes; GetStringLength
			// supplies the string's size, and 4 more are added for the ID.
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
			Serializer.SaveLong(stream, receiverMemberNo);
			Serializer.SaveInt(stream, contentType);
			// Content is written last, so its variable length does not move the offsets of the
			// fields before it.
			Serializer.SaveString(stream, content, "utf-8");
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					// This is thrown before the header is read, so a mismatched message leaves
					// this instance's fields untouched.
					throw new XDRException("ReqSendGameMail.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			gameNo = Serializer.LoadInt(stream);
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
