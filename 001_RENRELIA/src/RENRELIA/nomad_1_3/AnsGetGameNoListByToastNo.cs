/*
 * Carries a reply made of a response header and a list of integers through a binary stream. The
 * byte layout is an optional big-endian message identifier, the header, a 4-byte element count,
 * and then each integer in list order. GetLength, Save and Load keep this order, and the
 * sub-message flag removes the identifier from all three together.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
namespace RENRELIA.nomad_1_3
{
	public sealed class AnsGetGameNoListByToastNo : IMessage
	{
		public const int nMsgID = 153165050;

		public AnsHeader header = new AnsHeader ();
		public List<int> gameNoList = new List<int> ();
		
		private bool bSubMessageFlag;
		
		public AnsGetGameNoListByToastNo ()
		{
			bSubMessageFlag = false;
		}
		
		public override int GetID ()
		{
			return nMsgID;
		}
		
		public override string GetName ()
		{
			return "AnsGetGameNoListByToastNo";
		}
		
		public override int GetLength ()
		{
			int nLength = 0;
			if (!bSubMessageFlag) {
				nLength += Serializer.GetIntLength (nMsgID);
			}
			nLength += Serializer.GetMessageLength (header);
			// These four bytes are the count prefix, which Save writes directly with
			// BinaryWriter.Write(int); a list of three entries therefore adds 4 plus three
			// GetIntLength results.
			nLength += 4;
			foreach (int data1 in gameNoList) {
				nLength += Serializer.GetIntLength (data1);
			}
			return nLength;
		}
		
		public override void Save (BinaryWriter stream)
		{
			if (!bSubMessageFlag) {
				stream.Write (IPAddress.HostToNetworkOrder (nMsgID));
			}
			Serializer.SaveMessage (stream, header);
			stream.Write (IPAddress.HostToNetworkOrder (gameNoList.Count));
			foreach (int data1 in gameNoList) {
				Serializer.SaveInt (stream, data1);
			}
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int nMsgID_In_Stream = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				if (nMsgID_In_Stream != nMsgID) {
					throw new XDRException ("AnsGetGameNoListByToastNo.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage (stream, header);
			// Clearing first means a reused instance holds only the entries read from this stream.
			// A zero or negative count skips the loop and leaves the list empty.
			gameNoList.Clear ();
			int gameNoListSize = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int count1 = 0; count1 < gameNoListSize; count1++) {
				int data1 = Serializer.LoadInt (stream);
				gameNoList.Add (data1);
			}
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
