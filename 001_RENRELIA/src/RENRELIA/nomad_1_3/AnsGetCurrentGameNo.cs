/*
 * Holds an answer header, a list of member numbers and a map from member number to an int game
 * number, and converts them to and from a binary stream. GetLength, Save and Load handle the parts
 * in the same order: the optional message ID, the header, a counted list, then a counted map. Call
 * SetSubMessageFlag before Save or Load. The flag decides whether the four-byte ID prefix is
 * written, counted and checked, so both ends must agree on it.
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


	public sealed class AnsGetCurrentGameNo : IMessage
	{
		/// <summary>
		/// Written first and checked by Load, but only while the sub-message flag is false.
		/// </summary>
		public const int nMsgID = 30620922;

		private bool bSubMessageFlag;

		public AnsHeader							header = new AnsHeader();
		public List<long>							memberNoList = new List<long>();
		public Dictionary<long, int>				currentGameNoMap = new Dictionary<long, int>();
		

		public AnsGetCurrentGameNo() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "AnsGetCurrentGameNo"; }

		public override int GetLength()
		{
			int retVal = 0;

			if (!bSubMessageFlag)
				retVal += Serializer.GetIntLength(nMsgID); 
			
			retVal += Serializer.GetMessageLength(header);

			// Four bytes for the count that Save writes before the list, so an empty list still
			// adds 4.
			retVal += sizeof(int);
			foreach (var item in memberNoList)
				retVal += Serializer.GetLongLength(item);

			retVal += sizeof(int);
			foreach (KeyValuePair<long, int> kvp in currentGameNoMap) {
				retVal += Serializer.GetLongLength(kvp.Key);
				retVal += Serializer.GetIntLength(kvp.Value);
			}
			
			return retVal;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag)
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			
			Serializer.SaveMessage(stream, header);

			// The count is written big-endian, and Load reverses that with NetworkToHostOrder; the
			// entries follow in list order.
			stream.Write((int)IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (var item in memberNoList)
				Serializer.SaveLong(stream, item);

			stream.Write((int)IPAddress.HostToNetworkOrder(currentGameNoMap.Count));
			// Pairs go out in the dictionary's enumeration order, key then value, and Load
			// rebuilds the map from that sequence.
			foreach (KeyValuePair<long, int> kvp in currentGameNoMap) {
				Serializer.SaveLong(stream, kvp.Key);
				Serializer.SaveInt(stream, kvp.Value);
			}
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int value = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (value != nMsgID)
					throw new XDRException("AnsGetCurrentGameNo.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);
			// Clearing first makes a reused instance replace its old contents instead of appending
			// to them.
			memberNoList.Clear();
			var _memberNoList_Length = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (var i = 0; i < _memberNoList_Length; ++i) {
				var item = Serializer.LoadLong(stream);
				memberNoList.Add(item);
			}

			currentGameNoMap.Clear();
			var _currentGameNoMap_Length = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (var i = 0; i < _currentGameNoMap_Length; ++i) {
				long key = Serializer.LoadLong(stream);
				int value = Serializer.LoadInt(stream);
				// Dictionary.Add throws ArgumentException on a repeated key, so a duplicate member
				// number in the stream stops the load partway.
				currentGameNoMap.Add(key, value);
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
