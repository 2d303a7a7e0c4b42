/*
 * Moves a reply between objects and a binary stream; the reply consists of a response header, a
 * list of UTF-8 identifier strings, and a dictionary that maps those strings to long member
 * numbers. Save writes an optional big-endian message identifier, the header, the list's count and
 * strings, and then the map's count and string-long pairs. Load reads the same sequence back, and
 * GetLength sums the same pieces. Setting the sub-message flag omits the identifier everywhere.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
namespace RENRELIA.nomad_1_3
{
	public sealed class AnsGetMemberNoListByIdpIdList : IMessage
	{
		public const int nMsgID = 139620106;

		public AnsHeader header = new AnsHeader ();
		public List<string> idpIdList = new List<string> ();
		public Dictionary<string, long> memberNoMap = new Dictionary<string, long> ();
		
		private bool bSubMessageFlag;
		
		public AnsGetMemberNoListByIdpIdList ()
		{
			bSubMessageFlag = false;
		}
		
		public override int GetID ()
		{
			return nMsgID;
		}
		
		public override string GetName ()
		{
			return "AnsGetMemberNoListByIdpIdList";
		}
		
		public override int GetLength ()
		{
			int nLength = 0;
			if (!bSubMessageFlag) {
				nLength += Serializer.GetIntLength (nMsgID);
			}
			nLength += Serializer.GetMessageLength (header);
			nLength += 4;
			foreach (string data1 in idpIdList) {
				nLength += Serializer.GetStringLength (data1, "utf-8");
			}
			// This is the 4-byte map count prefix; each entry then adds its encoded key length and
			// its long length, in the same key-then-value order that Save writes.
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
			stream.Write (IPAddress.HostToNetworkOrder (idpIdList.Count));
			foreach (string data1 in idpIdList) {
				Serializer.SaveString (stream, data1, "utf-8");
			}
			// Entries follow Dictionary enumeration order, which is not specified, so a receiver
			// should not depend on the sequence of pairs.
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
					throw new XDRException ("AnsGetMemberNoListByIdpIdList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage (stream, header);
			// Clearing before each read means a reused instance ends up holding only what this
			// stream supplied.
			idpIdList.Clear ();
			int idpIdListSize = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int count1 = 0; count1 < idpIdListSize; count1++) {
				string data1 = Serializer.LoadString (stream, "utf-8");
				idpIdList.Add (data1);
			}
			memberNoMap.Clear ();
			int memberNoMapSize = (int)IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int count2 = 0; count2 < memberNoMapSize; count2++) {
				string key = Serializer.LoadString (stream, "utf-8");
				long value = Serializer.LoadLong (stream);
				// Add rejects a duplicate key with ArgumentException, so a stream that repeats a
				// key aborts the load midway through the map.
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
