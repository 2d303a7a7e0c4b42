/*
 * Carries a reply holding a response header, a list of long member numbers and a map from long
 * keys to UTF-8 strings through a binary stream. The bytes go in order: an optional big-endian
 * message identifier, the header, the list count and its values, then the map count and its
 * key-value pairs. GetLength, Save and Load walk that same order, and the sub-message flag drops
 * the identifier from all three.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
namespace RENRELIA.nomad_1_3
{
	public sealed class AnsGetGameUserDataList : IMessage
	{
		public const int nMsgID = 151400138;

		public AnsHeader header = new AnsHeader ();
		public List<long> memberNoList = new List<long> ();
		public Dictionary<long, string> gameUserDataMap = new Dictionary<long, string> ();
		
		private bool bSubMessageFlag;
		
		public AnsGetGameUserDataList ()
		{
			bSubMessageFlag = false;
		}
		
		public override int GetID ()
		{
			return nMsgID;
		}
		
		public override string GetName ()
		{
			return "AnsGetGameUserDataList";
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
			// This is the second 4-byte prefix, for the map's pair count; each pair then adds the
			// key's long length plus the value's encoded string length.
			nLength += 4;
			foreach (KeyValuePair<long, string> data2 in gameUserDataMap) {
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
			// Pairs are written in the dictionary's enumeration order, which Dictionary does not
			// promise, so the order of pairs on the wire carries no meaning.
			stream.Write (IPAddress.HostToNetworkOrder (gameUserDataMap.Count));
			foreach (KeyValuePair<long, string> data2 in gameUserDataMap) {
				Serializer.SaveLong (stream, data2.Key);
				Serializer.SaveString (stream, data2.Value, "utf-8");
			}
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int nMsgID_In_Stream = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				if (nMsgID_In_Stream != nMsgID) {
					throw new XDRException ("AnsGetGameUserDataList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage (stream, header);
			memberNoList.Clear ();
			int memberNoListSize = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int count1 = 0; count1 < memberNoListSize; count1++) {
				long data1 = Serializer.LoadLong (stream);
				memberNoList.Add (data1);
			}
			// Each collection is cleared just before its own count is read, so a reused instance
			// keeps nothing from an earlier Load.
			gameUserDataMap.Clear ();
			int gameUserDataMapSize = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int count2 = 0; count2 < gameUserDataMapSize; count2++) {
				long key = Serializer.LoadLong (stream);
				string value = Serializer.LoadString (stream, "utf-8");
				// Add throws ArgumentException if the stream repeats a key, which stops the load
				// partway with the map already partly filled.
				gameUserDataMap.Add (key, value);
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
