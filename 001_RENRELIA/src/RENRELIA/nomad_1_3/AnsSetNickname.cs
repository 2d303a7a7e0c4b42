/*
 * Serializes an answer that holds only a header, optionally preceded by a big-endian message ID.
 * The sub-message flag decides that ID for GetLength, Save and Load together, so it must be set
 * first and must be the same on both ends.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class AnsSetNickname : IMessage
	{
		public const int nMsgID = 221192234;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		

		public AnsSetNickname() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsSetNickname"; }

		public override int GetLength()
		{
			int retVal = 0;

			// The ID is counted only in the flag state in which Save emits it.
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
				// Load checks the ID before reading the header and throws XDRException if it
				// differs from this type's constant.
				if (value != nMsgID)
					throw new XDRException("AnsSetNickname.Load() - Invalid message identifier");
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
