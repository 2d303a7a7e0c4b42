/*
 * Reads and writes an answer message whose body is an answer header, a list of member numbers and
 * a map from member number to ProfileOnline2. The map values are nested messages. Save and
 * GetLength hand each ProfileOnline2 to the serializer, and Load builds a fresh ProfileOnline2 for
 * each entry before filling it. A private flag, set by a containing message, suppresses the
 * leading message ID in all three passes.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using ByteBuffer = System.IO.MemoryStream;
using RENRELIA.XDR;
using Translator = RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class AnsGetProfileOnline2List : IMessage
	{
		public const int nMsgID = 175477258;

		private bool bSubMessageFlag;

		public AnsHeader header = new AnsHeader();

		public List<long> memberNoList = new List<long>();  //회원번호 리스트
		public Dictionary<long, ProfileOnline2> profileMap = new Dictionary<long, ProfileOnline2>();  //프로필 맵

		public AnsGetProfileOnline2List()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsGetProfileOnline2List";
		}
		public override int GetLength()
		{
			int nLen = 0;
			// The ID is counted only for a top-level message, which mirrors the conditional write
			// in Save and the check in Load.
			if (!bSubMessageFlag) {nLen += Translator.Serializer.GetIntLength(nMsgID);}  // nMsgID
			nLen += Translator.Serializer.GetMessageLength(this.header);
			nLen += sizeof(int);  // list count
			foreach(long memberNo in this.memberNoList)
			{
				nLen += Translator.Serializer.GetLongLength(memberNo);
			}
			nLen += sizeof(int);  // map count
			foreach(KeyValuePair<long, ProfileOnline2> entry in this.profileMap)
			{
				nLen += Translator.Serializer.GetLongLength(entry.Key);
				// Each map entry adds the long key's length and the nested ProfileOnline2's
				// message length, in the same key-then-value order that Save writes them.
				nLen += Translator.Serializer.GetMessageLength(entry.Value);
			}
			return nLen;
		}
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Translator.Serializer.SaveMessage(stream, this.header);
			stream.Write(IPAddress.HostToNetworkOrder(this.memberNoList.Count));
			foreach(long memberNo in this.memberNoList)
			{
				Translator.Serializer.SaveLong(stream, memberNo);
			}
			// Entries go out in the dictionary's enumeration order. Load re-adds them by key, so
			// that order carries no meaning for the map.
			stream.Write(IPAddress.HostToNetworkOrder(this.profileMap.Count));
			foreach(KeyValuePair<long, ProfileOnline2> entry in this.profileMap)
			{
				Translator.Serializer.SaveLong(stream, entry.Key);
				Translator.Serializer.SaveMessage(stream, entry.Value);
			}
		}
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// Throws XDRException when the stream's first int is not this class's ID, before
				// the header or the collections change.
				if (nMsgID != AnsGetProfileOnline2List.nMsgID) { throw new XDRException("AnsGetProfileOnline2List.Load() - Invalid message identifier"); }
			}
			Translator.Serializer.LoadMessage(stream, this.header);
			{
			  // Clear before reading, so that loading into an existing object replaces the old
			  // list instead of appending to it.
			  this.memberNoList.Clear();
			  int memberNoListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			  for (int i = 0; i < memberNoListCount; i++)
			  {
			    long memberNo = Translator.Serializer.LoadLong(stream);
			    this.memberNoList.Add(memberNo);
			  }
			}
			{
			  this.profileMap.Clear();
			  int profileMapCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			  for (int i = 0; i < profileMapCount; i++)
			  {
			    long memberNo = Translator.Serializer.LoadLong(stream);
			    // A new object per entry keeps each stored value distinct. Reusing one instance
			    // would make every key share the last profile read.
			    ProfileOnline2 profileOnline2 = new ProfileOnline2();
			    Translator.Serializer.LoadMessage(stream, profileOnline2);
			    this.profileMap.Add(memberNo, profileOnline2);
			  }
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
