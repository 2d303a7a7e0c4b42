/*
 * Serializes a request carrying a header, a UTF-8 target option string and a list of mail numbers
 * to and from a binary stream. GetLength, Save and Load walk the fields in the same order:
 * optional message ID, header, string, a 4-byte count, then one long per entry. The sub-message
 * flag is false after construction and decides for all three methods whether the leading ID is
 * present. It must therefore be set before any of them is called and hold the same value on both
 * ends.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqDeleteGameMail : IMessage
	{
		public const int nMsgID = (int) 138090714;
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public string targetOption;
		public List<long> mailNoList = new List<long>();


		public ReqDeleteGameMail() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqDeleteGameMail"; }
		
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag)
			{
				nLen += Serializer.GetIntLength(nMsgID); // 4 messageID
			}
			nLen += Serializer.GetMessageLength(header); // message
			nLen += Serializer.GetStringLength(targetOption, "utf-8"); // string
			// Save writes the count prefix directly as a 4-byte int, so three mail numbers make
			// this section 4 + 3 × 8 = 28 bytes.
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
			Serializer.SaveString(stream, targetOption, "utf-8");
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
					throw new XDRException("ReqDeleteGameMail.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			targetOption = Serializer.LoadString(stream, "utf-8");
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
