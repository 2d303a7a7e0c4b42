/*
 * Serializes a request to send one content to several receivers: a header, a game number, a sender
 * member number, a list of receiver member numbers, a content type and a UTF-8 content string. The
 * receiver list sits in the middle as a 4-byte big-endian count followed by one long per receiver,
 * so where the content type and string begin depends on the list size. GetLength, Save and Load
 * follow the same field order, and the sub-message flag decides in all three whether a 4-byte
 * message ID comes first.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqSendGameMails : IMessage
	{
		public const int nMsgID = (int) 82256762;
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public int gameNo;
		public long senderMemberNo;
		public List<long> receiverMemberNoList = new List<long>();
		public int contentType;
		public string content;


		public ReqSendGameMails() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqSendGameMails"; }
		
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
			// The count prefix is always 4 bytes; with three receivers, everything after the
			// header adds 4 + 8 + 4 + 24 + 4 = 44 bytes plus the string's length.
			nLen += 4; // receiverMemberNoCount 
			foreach(long item_receiverMemberNoList in receiverMemberNoList) 
			{ 
				nLen += Serializer.GetLongLength(item_receiverMemberNoList); // 8 long
			} 
			nLen += Serializer.GetIntLength(contentType); // 4 int
			nLen += Serializer.GetStringLength(content, "utf-8"); // string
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
			stream.Write(IPAddress.HostToNetworkOrder(receiverMemberNoList.Count)); // receiverMemberNoCount 
			foreach (long item_receiverMemberNoList in receiverMemberNoList)
			{
				Serializer.SaveLong(stream, item_receiverMemberNoList);
			}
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
					throw new XDRException("ReqSendGameMails.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			gameNo = Serializer.LoadInt(stream);
			senderMemberNo = Serializer.LoadLong(stream);
			// Load repeated item_receiverMemberNoList
			receiverMemberNoList.Clear();
			int iItemCountreceiverMemberNoList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < iItemCountreceiverMemberNoList; i++)
			{
				long item_receiverMemberNoList = Serializer.LoadLong(stream);
				receiverMemberNoList.Add(item_receiverMemberNoList);
			}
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
