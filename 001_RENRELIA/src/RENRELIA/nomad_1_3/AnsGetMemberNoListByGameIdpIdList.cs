/*
 * Carries a reply holding a response header, a list of UTF-8 identifier strings and a map from
 * those strings to long member numbers through a binary stream. The wire order is an optional
 * big-endian message identifier, the header, a count followed by each string, and then a count
 * followed by string-long pairs. GetLength must add up exactly the bytes Save emits, and Load must
 * read them back in the same order. The sub-message flag strips the identifier from all three.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
namespace RENRELIA.nomad_1_3
{
	public sealed class AnsGetMemberNoListByGameIdpIdList : IMessage
	{
		public const int nMsgID = 263714602;

		public AnsHeader header = new AnsHeader ();
		public List<string> idpIdList = new List<string> ();
		public Dictionary<string, long> memberNoMap = new Dictionary<string, long> ();
		
		private bool bSubMessageFlag;
		
		public AnsGetMemberNoListByGameIdpIdList ()
		{
			bSubMessageFlag = false;
		}
		
		public override int GetID ()
		{
			return nMsgID;
		}
		
		public override string GetName ()
		{
			return "AnsGetMemberNoListByGameIdpIdList";
		}
		
		public override int GetLength ()
		{
			int nLength = 0;
			if (!bSubMessageFlag) {
				nLength += Serializer.GetIntLength (nMsgID);
			}
			nLength += Serializer.GetMessageLength (header);
			// This 4 matches the int count that Save writes raw before the list; for two strings
			// the list part totals 4 plus both GetStringLength results.
			nLength += 4;
			foreach (string data1 in idpIdList) {
				nLength += Serializer.GetStringLength (data1, "utf-8");
			}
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
			// The map follows the list with its own count, and its entries come out in Dictionary
			// enumeration order, which is unspecified.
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
					throw new XDRException ("AnsGetMemberNoListByGameIdpIdList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage (stream, header);
			// Clearing before reading stops entries from a previous Load on the same instance from
			// mixing in.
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
				// A key repeated in the stream makes Add throw ArgumentException, leaving the
				// header and list loaded but the map incomplete.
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
