/*
 * Serializes an answer made of a header and a phone-number string, optionally preceded by a
 * big-endian message ID. The string is sized, written and read with the utf-8 encoding name.
 * GetLength, Save and Load keep the same field order and the same flag test, so the reader
 * consumes exactly what the writer produced.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class AnsSetPhoneNo : IMessage
	{
		public const int nMsgID = 46396570;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		public string								phoneNo;
		

		public AnsSetPhoneNo() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsSetPhoneNo"; }

		public override int GetLength()
		{
			int retVal = 0;

			if (!bSubMessageFlag)
				retVal += Serializer.GetIntLength(nMsgID); 
			
			retVal += Serializer.GetMessageLength(header);
			
			// Sized with the same encoding name that Save and Load pass, so the counted length
			// matches the bytes written.
			retVal += Serializer.GetStringLength(phoneNo, "utf-8");
			
			return retVal;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag)
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			
			Serializer.SaveMessage(stream, header);

			Serializer.SaveString(stream, phoneNo, "utf-8");
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int value = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (value != nMsgID)
					throw new XDRException("AnsSetPhoneNo.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);

			// Read last, after the header, mirroring the write order in Save.
			phoneNo = Serializer.LoadString(stream, "utf-8");			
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
