/*
 * Serializes an answer that holds only a header, prefixed by a big-endian message ID unless the
 * sub-message flag is set. GetLength, Save and Load all branch on that flag in the same way, so
 * writer and reader must set it alike before the call.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class AnsSetGender : IMessage
	{
		public const int nMsgID = 124621098;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		

		public AnsSetGender() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsSetGender"; }

		public override int GetLength()
		{
			int retVal = 0;

			// The ID is counted only when Save will write it, keeping the length equal to the
			// output.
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
				// On a mismatch Load throws XDRException before the header is read, after four
				// bytes are consumed.
				if (value != nMsgID)
					throw new XDRException("AnsSetGender.Load() - Invalid message identifier");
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
