/*
 * Moves a reply between objects and a binary stream; the reply contains a response header, a list
 * of UTF-8 identifier strings, and a map from those strings to long member numbers. The layout is
 * an optional big-endian message identifier, the header, a 4-byte count with the strings, and a
 * 4-byte count with string-long pairs. GetLength, Save and Load all follow this sequence, so
 * changing one of them without the others would desynchronise the length and the bytes. The
 * sub-message flag skips the identifier in all three.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
namespace RENRELIA.nomad_1_3
{
	public sealed class AnsGetMemberNoListByOauthIdList : IMessage
	{
		public const int nMsgID = 161637274;

		public AnsHeader header = new AnsHeader ();
		public List<string> oauthIdList = new List<string> ();
		public Dictionary<string, long> memberNoMap = new Dictionary<string, long> ();
		
		private bool bSubMessageFlag;
		
		public AnsGetMemberNoListByOauthIdList ()
		{
			bSubMessageFlag = false;
		}
		
		public override int GetID ()
		{
			return nMsgID;
		}
		
		public override string GetName ()
		{
			return "AnsGetMemberNoListByOauthIdList";
		}
		
		public override int GetLength ()
		{
			int nLength = 0;
			if (!bSubMessageFlag) {
				nLength += Serializer.GetIntLength (nMsgID);
			}
			nLength += Serializer.GetMessageLength (header);
			nLength += 4;
			foreach (string data1 in oauthIdList) {
				nLength += Serializer.GetStringLength (data1, "utf-8");
			}
			// This counts the map's int prefix; for one pair the map part is 4 plus the key's
			// GetStringLength plus the value's GetLongLength.
			nLength += 4;
			foreach (KeyValuePair<string, long> data2 in memberNoMap) {
				nLength += Serializer.GetStringLength (data2.Key, "utf-8");
				nLength += Serializer.GetLongLength (data2.Value);
			}
			return nLength;
		}
		
		public override void Save (BinaryWriter stream)
		{
			if (!bSubMessageFlag) {
				stream.Write (IPAddress.HostToNetworkOrder (nMsgID));
			}
			Serializer.SaveMessage (stream, header);
			stream.Write (IPAddress.HostToNetworkOrder (oauthIdList.Count));
			foreach (string data1 in oauthIdList) {
				Serializer.SaveString (stream, data1, "utf-8");
			}
			// The map count is written raw in network order, and the pairs follow in Dictionary
			// enumeration order, which is not defined.
			stream.Write (IPAddress.HostToNetworkOrder (memberNoMap.Count));
			foreach (KeyValuePair<string, long> data2 in memberNoMap) {
				Serializer.SaveString (stream, data2.Key, "utf-8");
				Serializer.SaveLong (stream, data2.Value);
			}
		}
		
		public override void Load (BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int nMsgID_In_Stream = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				if (nMsgID_In_Stream != nMsgID) {
					throw new XDRException ("AnsGetMemberNoListByOauthIdList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage (stream, header);
			// Clearing makes Load replace any earlier contents instead of appending to them; a
			// non-positive count yields an empty list.
			oauthIdList.Clear ();
			int oauthIdListSize = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int count1 = 0; count1 < oauthIdListSize; count1++) {
				string data1 = Serializer.LoadString (stream, "utf-8");
				oauthIdList.Add (data1);
			}
			memberNoMap.Clear ();
			int memberNoMapSize = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int count2 = 0; count2 < memberNoMapSize; count2++) {
				string key = Serializer.LoadString (stream, "utf-8");
				long value = Serializer.LoadLong (stream);
				// A duplicate key from the stream makes Add throw ArgumentException partway
				// through, leaving the map partly filled.
				memberNoMap.Add (key, value);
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
