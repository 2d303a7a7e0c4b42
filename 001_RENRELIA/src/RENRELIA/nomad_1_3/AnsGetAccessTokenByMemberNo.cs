/*
 * Carries a reply holding a response header and one access token string across a binary stream.
 * The fields go in a fixed order: an optional message identifier, then the header, then the token.
 * GetLength, Save and Load walk the fields in that same order, so the byte count from GetLength
 * matches what Save writes and what Load reads. The sub-message flag starts false and removes the
 * leading identifier from all three methods at once.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
namespace RENRELIA.nomad_1_3
{
	public sealed class AnsGetAccessTokenByMemberNo : IMessage
	{
		public const int nMsgID = 242759722;

		public AnsHeader header = new AnsHeader ();
		public string accessToken;
		
		private bool bSubMessageFlag;
		
		public AnsGetAccessTokenByMemberNo ()
		{
			bSubMessageFlag = false;
		}
		
		public override int GetID ()
		{
			return nMsgID;
		}
		
		public override string GetName ()
		{
			return "AnsGetAccessTokenByMemberNo";
		}
		
		public override int GetLength ()
		{
			int nLength = 0;
			// The identifier is counted only when the flag is off, which mirrors the identical
			// check in Save and Load.
			if (!bSubMessageFlag) {
				nLength += Serializer.GetIntLength (nMsgID);
			}
			nLength += Serializer.GetMessageLength (header);
			nLength += Serializer.GetStringLength (accessToken, "utf-8");
			return nLength;
		}
		
		public override void Save (BinaryWriter stream)
		{
			if (!bSubMessageFlag) {
				stream.Write (IPAddress.HostToNetworkOrder (nMsgID));
			}
			Serializer.SaveMessage (stream, header);
			Serializer.SaveString (stream, accessToken, "utf-8");
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int nMsgID_In_Stream = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				if (nMsgID_In_Stream != nMsgID) {
					throw new XDRException ("AnsGetAccessTokenByMemberNo.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage (stream, header);
			accessToken = Serializer.LoadString (stream, "utf-8");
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
