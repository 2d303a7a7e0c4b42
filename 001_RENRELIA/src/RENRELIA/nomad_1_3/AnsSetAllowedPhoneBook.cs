/*
 * Serializes an answer that holds only a header, preceded by a big-endian message ID unless the
 * sub-message flag is set. GetLength, Save and Load all test that flag, so it has to be set before
 * any of them is called and must match on the reading side.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class AnsSetAllowedPhoneBook : IMessage
	{
		public const int nMsgID = 23960890;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		

		public AnsSetAllowedPhoneBook() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsSetAllowedPhoneBook"; }

		public override int GetLength()
		{
			int retVal = 0;

			// The ID's size is added only in the same case in which Save writes it.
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
				// Load compares the ID against this type's constant and throws XDRException on a
				// mismatch, before anything else is read.
				if (value != nMsgID)
					throw new XDRException("AnsSetAllowedPhoneBook.Load() - Invalid message identifier");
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
