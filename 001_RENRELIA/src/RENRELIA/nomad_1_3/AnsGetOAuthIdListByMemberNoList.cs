/*
 * Carries a reply made up of a response header, a list of long member numbers, and a map from long
 * keys to UTF-8 strings through a binary stream. Bytes appear in this order: an optional
 * big-endian message identifier, the header, the list count and its longs, then the map count and
 * its long-string pairs. GetLength, Save and Load share that order exactly, and the sub-message
 * flag removes the identifier from each of them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
namespace RENRELIA.nomad_1_3
{
	public sealed class AnsGetOAuthIdListByMemberNoList : IMessage
	{
		public const int nMsgID = 268027850;

		public AnsHeader header = new AnsHeader ();
		public List<long> memberNoList = new List<long> ();
		public Dictionary<long, string> oauthIdMap = new Dictionary<long, string> ();
		
		private bool bSubMessageFlag;
		
		public AnsGetOAuthIdListByMemberNoList ()
		{
			bSubMessageFlag = false;
		}
		
		public override int GetID ()
		{
			return nMsgID;
		}
		
		public override string GetName ()
		{
			return "AnsGetOAuthIdListByMemberNoList";
		}
		
		public override int GetLength ()
		{
			int nLength = 0;
			if (!bSubMessageFlag) {
				nLength += Serializer.GetIntLength (nMsgID);
			}
			nLength += Serializer.GetMessageLength (header);
			nLength += 4;
			foreach (long data1 in memberNoList) {
				nLength += Serializer.GetLongLength (data1);
			}
			// This adds the second raw 4-byte count, for the map; for two pairs the total is 4
			// plus two key lengths plus two string lengths.
			nLength += 4;
			foreach (KeyValuePair<long, string> data2 in oauthIdMap) {
				nLength += Serializer.GetLongLength (data2.Key);
				nLength += Serializer.GetStringLength (data2.Value, "utf-8");
			}
			return nLength;
		}
		
		public override void Save (BinaryWriter stream)
		{
			if (!bSubMessageFlag) {
				stream.Write (IPAddress.HostToNetworkOrder (nMsgID));
			}
			Serializer.SaveMessage (stream, header);
			stream.Write (IPAddress.HostToNetworkOrder (memberNoList.Count));
			foreach (long data1 in memberNoList) {
				Serializer.SaveLong (stream, data1);
			}
			// Pairs leave in Dictionary enumeration order, which is unspecified, so the wire order
			// of map entries means nothing.
			stream.Write (IPAddress.HostToNetworkOrder (oauthIdMap.Count));
			foreach (KeyValuePair<long, string> data2 in oauthIdMap) {
				Serializer.SaveLong (stream, data2.Key);
				Serializer.SaveString (stream, data2.Value, "utf-8");
			}
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int nMsgID_In_Stream = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				if (nMsgID_In_Stream != nMsgID) {
					throw new XDRException ("AnsGetOAuthIdListByMemberNoList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage (stream, header);
			// Both collections are cleared just before they are refilled, so calling Load again on
			// the same instance does not accumulate entries.
			memberNoList.Clear ();
			int memberNoListSize = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int count1 = 0; count1 < memberNoListSize; count1++) {
				long data1 = Serializer.LoadLong (stream);
				memberNoList.Add (data1);
			}
			oauthIdMap.Clear ();
			int oauthIdMapSize = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int count2 = 0; count2 < oauthIdMapSize; count2++) {
				long key = Serializer.LoadLong (stream);
				string value = Serializer.LoadString (stream, "utf-8");
				// A key repeated in the stream makes Add throw ArgumentException, stopping the
				// load with the map only partly filled.
				oauthIdMap.Add (key, value);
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
