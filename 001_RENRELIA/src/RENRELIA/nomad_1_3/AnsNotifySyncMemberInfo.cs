/*
 * Serializes an answer that holds only a header: an optional big-endian message ID followed by the
 * header. While the sub-message flag is false the ID is counted by GetLength, written by Save and
 * checked by Load, so the flag must be set the same way on both ends before either call.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class AnsNotifySyncMemberInfo : IMessage
	{
		public const int nMsgID = 124940330;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		

		public AnsNotifySyncMemberInfo() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsNotifySyncMemberInfo"; }

		public override int GetLength()
		{
			int retVal = 0;

			// Counting the ID only when Save writes it keeps the computed length equal to the
			// bytes produced.
			if (!bSubMessageFlag)
				retVal += Serializer.GetIntLength(nMsgID); 
			
			retVal += Serializer.GetMessageLength(header);
			
			return retVal;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag)
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			
			Serializer.SaveMessage(stream, header);

		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int value = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// The four ID bytes are already consumed when this throws, and the header is left
				// unread.
				if (value != nMsgID)
					throw new XDRException("AnsNotifySyncMemberInfo.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);

		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag() 
		{
			return bSubMessageFlag;
		}
	}
}
