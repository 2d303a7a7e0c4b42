/*
 * Serializes an answer that holds only a header, preceded by a big-endian message ID while the
 * sub-message flag is false. Each of GetLength, Save and Load tests the flag, so it must be set
 * before those calls and matched on the reading end.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class AnsSetIdpId : IMessage
	{
		public const int nMsgID = 156589386;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		

		public AnsSetIdpId() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsSetIdpId"; }

		public override int GetLength()
		{
			int retVal = 0;

			// Added under the same condition under which Save writes the ID, so the two stay
			// consistent.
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
				// A mismatched ID throws XDRException once the four ID bytes have been read, and
				// the header stays unread.
				if (value != nMsgID)
					throw new XDRException("AnsSetIdpId.Load() - Invalid message identifier");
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
