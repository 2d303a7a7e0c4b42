/*
 * Serializes a request carrying only a header and one member number: GetLength sums their sizes,
 * Save writes them and Load reads them back in that order. Each method also counts, writes or
 * checks the 4-byte message ID first, unless the sub-message flag is set.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Serializer = RENRELIA.XDR.Translator.Serializer;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetNewMsg : IMessage
	{
		public const int nMsgID = (int) 58571898;
		private bool bSubMessageFlag;
		public ReqHeader header = new ReqHeader();
		public long memberNo;


		public ReqGetNewMsg() 
		{ 
			this.bSubMessageFlag = false; 
		}	
		
		public override int GetID() { return (int) nMsgID; }
		
		public override string GetName() { return "ReqGetNewMsg"; }
		
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag)
			{
				nLen += Serializer.GetIntLength(nMsgID); // 4 messageID
			}
			nLen += Serializer.GetMessageLength(header); // message
			nLen += Serializer.GetLongLength(memberNo); // 8 long			
			// With the flag cleared the result is 4 + header length + 8.
			return nLen;
		}
		
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				// The ID is written big-endian through HostToNetworkOrder, which matches
				// NetworkToHostOrder in Load.
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, memberNo);
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// Any other ID throws XDRException and leaves header and memberNo unchanged.
				if (msgId != nMsgID)
				{
					throw new XDRException("ReqGetNewMsg.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			memberNo = Serializer.LoadLong(stream);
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
