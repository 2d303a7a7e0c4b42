/*
 * Serializes a request with a header, a mail number, a content type and a UTF-8 content string.
 * The string comes last in Save, Load and GetLength alike, so the fixed-width fields sit at known
 * offsets after the header. The sub-message flag, cleared by the constructor, decides in every
 * method whether the 4-byte message ID leads the data.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqModifyGameMail : IMessage
	{
		public const int nMsgID = (int) 98808474;
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public long mailNo;
		public int contentType;
		public string content;


		public ReqModifyGameMail() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqModifyGameMail"; }
		
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag)
			{
				nLen += Serializer.GetIntLength(nMsgID); // 4 messageID
			}
			nLen += Serializer.GetMessageLength(header); // message
			nLen += Serializer.GetLongLength(mailNo); // 8 long
			nLen += Serializer.GetIntLength(contentType); // 4 int
			nLen += Serializer.GetStringLength(content, "utf-8"); // string
			// With the flag cleared this is 4 + header length + 8 + 4 + whatever GetStringLength
			// reports for content.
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
					// This is thrown before the header is touched, so a failed Load leaves every
					// field as it was.
					throw new XDRException("ReqModifyGameMail.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			mailNo = Serializer.LoadLong(stream);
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
