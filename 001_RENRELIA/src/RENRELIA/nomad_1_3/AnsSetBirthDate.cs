/*
 * Serializes an answer made of a header and an int age, in that order, optionally preceded by a
 * big-endian message ID. The sub-message flag controls the ID in GetLength, Save and Load alike.
 * Keeping these three methods in step is what lets a reader consume exactly the bytes that were
 * written.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class AnsSetBirthDate : IMessage
	{
		public const int nMsgID = 4866938;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		public int									age;
		

		public AnsSetBirthDate() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsSetBirthDate"; }

		public override int GetLength()
		{
			int retVal = 0;

			if (!bSubMessageFlag)
				retVal += Serializer.GetIntLength(nMsgID); 
			
			retVal += Serializer.GetMessageLength(header);
			// Sized after the header because Save writes it in that position.
			retVal += Serializer.GetIntLength(age);
			
			return retVal;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag)
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			
			Serializer.SaveMessage(stream, header);
			Serializer.SaveInt(stream, age);
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int value = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (value != nMsgID)
					throw new XDRException("AnsSetBirthDate.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);
			// Read after the header to match the write order; changing the order in only one
			// method corrupts the value.
			age = Serializer.LoadInt(stream);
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
