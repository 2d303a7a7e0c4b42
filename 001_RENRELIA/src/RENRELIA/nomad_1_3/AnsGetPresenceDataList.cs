/*
 * Holds an answer header, a list of member numbers and a map from member number to a nested
 * PresenceData record, and converts them to and from a binary stream. GetLength, Save and Load
 * handle the parts in the same order: the optional message ID, the header, a counted list, then a
 * counted map whose values are themselves messages. The sub-message flag must be set before Save
 * or Load, because it decides whether the leading four-byte ID is written, counted and checked.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class AnsGetPresenceDataList : IMessage
	{
		public const int nMsgID = 267375530;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		public List<long>							memberNoList = new List<long>();
		public Dictionary<long, PresenceData>		presenceDataMap = new Dictionary<long, PresenceData>();
		

		public AnsGetPresenceDataList() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsGetPresenceDataList"; }

		public override int GetLength()
		{
			int retVal = 0;

			if (!bSubMessageFlag)
				retVal += Serializer.GetIntLength(nMsgID); 
			
			retVal += Serializer.GetMessageLength(header);

			retVal += sizeof(int);
			foreach (var item in memberNoList)
				retVal += Serializer.GetLongLength(item);

			// Four bytes for the map count; each entry then adds its key plus the size of its
			// nested record.
			retVal += sizeof(int);
			foreach (KeyValuePair<long, PresenceData> kvp in presenceDataMap) {
				retVal += Serializer.GetLongLength(kvp.Key);
				// Values are sized with the same message helper that Save uses to write them,
				// which keeps GetLength equal to the bytes written.
				retVal += Serializer.GetMessageLength(kvp.Value);
			}
			
			return retVal;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag)
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			
			Serializer.SaveMessage(stream, header);

			stream.Write((int)IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (var item in memberNoList)
				Serializer.SaveLong(stream, item);

			// Written big-endian to match the NetworkToHostOrder read in Load; entries follow in
			// dictionary enumeration order.
			stream.Write((int)IPAddress.HostToNetworkOrder(presenceDataMap.Count));
			foreach (KeyValuePair<long, PresenceData> kvp in presenceDataMap) {
				Serializer.SaveLong(stream, kvp.Key);
				Serializer.SaveMessage(stream, kvp.Value);
			}
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int value = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (value != nMsgID)
					throw new XDRException("AnsGetPresenceDataList.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);
			// Cleared before reading, so loading into a reused instance does not keep earlier
			// members.
			memberNoList.Clear();
			var _memberNoList_Length = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (var i = 0; i < _memberNoList_Length; ++i) {
				var item = Serializer.LoadLong(stream);
				memberNoList.Add(item);
			}

			presenceDataMap.Clear();
			var _presenceDataMap_Length = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (var i = 0; i < _presenceDataMap_Length; ++i) {
				long key = Serializer.LoadLong(stream);
				// A new record for each entry, so no two map values share an instance; its
				// constructor leaves its own flag false.
				PresenceData value = new PresenceData();
				Serializer.LoadMessage(stream, value);
				// Dictionary.Add throws ArgumentException if the stream repeats a member number,
				// which ends the load partway.
				presenceDataMap.Add(key, value);
			}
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
