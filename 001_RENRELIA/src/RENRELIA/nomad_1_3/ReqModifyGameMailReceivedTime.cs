/*
 * Serializes a request made of a header and a variable-length list of mail numbers. The list is
 * encoded as a 4-byte big-endian count followed by one long per entry, and GetLength, Save and
 * Load each handle it after the header. When the sub-message flag is set, the 4-byte message ID
 * before the header is neither counted, written nor expected.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqModifyGameMailReceivedTime : IMessage
	{
		public const int nMsgID = (int) 240211162;
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public List<long> mailNoList = new List<long>();


		public ReqModifyGameMailReceivedTime() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqModifyGameMailReceivedTime"; }
		
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag)
			{
				nLen += Serializer.GetIntLength(nMsgID); // 4 messageID
			}
			nLen += Serializer.GetMessageLength(header); // message
			// The count takes 4 bytes whatever the list size, so an empty list still adds 4 and
			// two entries add 4 + 16 = 20.
			nLen += 4; // mailNoCount 
			foreach(long item_mailNoList in mailNoList) 
			{ 
				nLen += Serializer.GetLongLength(item_mailNoList); // 8 long
			} 
			return nLen;
		}
		
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			stream.Write(IPAddress.HostToNetworkOrder(mailNoList.Count)); // mailNoCount 
			foreach (long item_mailNoList in mailNoList)
			{
				Serializer.SaveLong(stream, item_mailNoList);
			}
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new XDRException("ReqModifyGameMailReceivedTime.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			// Load repeated item_mailNoList
			mailNoList.Clear();
			int iItemCountmailNoList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < iItemCountmailNoList; i++)
			{
				long item_mailNoList = Serializer.LoadLong(stream);
				mailNoList.Add(item_mailNoList);
			}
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
