/*
 * Carries a reply that holds nothing but a response header. Its wire form is an optional
 * big-endian message identifier followed by the header, and GetLength, Save and Load agree on that
 * layout. Setting the sub-message flag drops the identifier from all three methods.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
namespace RENRELIA.nomad_1_3
{
	public sealed class AnsSetGameUserData : IMessage
	{
		public const int nMsgID = 230146186;

		public AnsHeader header = new AnsHeader ();
		
		private bool bSubMessageFlag;
		
		public AnsSetGameUserData ()
		{
			bSubMessageFlag = false;
		}
		
		public override int GetID ()
		{
			return nMsgID;
		}
		
		public override string GetName ()
		{
			return "AnsSetGameUserData";
		}
		
		public override int GetLength ()
		{
			int nLength = 0;
			if (!bSubMessageFlag) {
				nLength += Serializer.GetIntLength (nMsgID);
			}
			nLength += Serializer.GetMessageLength (header);
			return nLength;
		}
		
		public override void Save (BinaryWriter stream)
		{
			if (!bSubMessageFlag) {
				stream.Write (IPAddress.HostToNetworkOrder (nMsgID));
			}
			Serializer.SaveMessage (stream, header);
		}
		
		public override void Load (BinaryReader stream)
		{
			// The identifier is read and checked before anything else, so a stream carrying
			// another message fails here with XDRException and the header is never touched.
			if (!bSubMessageFlag) {
				int nMsgID_In_Stream = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				if (nMsgID_In_Stream != nMsgID) {
					throw new XDRException ("AnsSetGameUserData.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage (stream, header);
		}
		
		public override void SetSubMessageFlag (bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}
		
		public override bool GetSubMessageFlag ()
		{
			return bSubMessageFlag;
		}
	}
	
}
