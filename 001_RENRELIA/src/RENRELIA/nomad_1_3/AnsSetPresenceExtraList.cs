/*
 * Serializes an answer that holds only a header, preceded by a big-endian message ID unless the
 * sub-message flag is set. GetLength, Save and Load test the flag in the same way, so it must be
 * set before any of them and must match between sender and receiver.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class AnsSetPresenceExtraList : IMessage
	{
		public const int nMsgID = 16851882;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		

		public AnsSetPresenceExtraList() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsSetPresenceExtraList"; }

		public override int GetLength()
		{
			int retVal = 0;

			// Mirrors the condition in Save, so the length includes the ID only when the ID is
			// written.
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
				// The ID is validated before the header; a mismatch throws XDRException with four
				// bytes already consumed.
				if (value != nMsgID)
					throw new XDRException("AnsSetPresenceExtraList.Load() - Invalid message identifier");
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
