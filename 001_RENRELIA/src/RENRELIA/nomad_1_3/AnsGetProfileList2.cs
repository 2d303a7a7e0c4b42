/*
 * Sizes, serializes and parses an answer with the same layout as AnsGetProfileList but its own
 * message ID: an answer header, a list of member numbers and a member-number-to-Profile map.
 * GetLength, Save and Load each follow the order ID (unless nested), header, list count and items,
 * map count and entries. A change to one of them must be mirrored in the other two so that the
 * computed length matches the bytes written.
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
	public sealed class AnsGetProfileList2 : IMessage
	{
		public const int nMsgID = 182158746;

		/// <summary>
		/// Set through SetSubMessageFlag by a containing message. While it is true, the leading ID
		/// is skipped in all three passes.
		/// </summary>
		private bool bSubMessageFlag;

		public AnsHeader header = new AnsHeader();

		public List<long> memberNoList = new List<long>();  //회원번호 리스트
		public Dictionary<long, Profile> profileMap = new Dictionary<long, Profile>();  //프로필 맵

		public AnsGetProfileList2()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsGetProfileList2";
		}
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag) {nLen += Translator.Serializer.GetIntLength(nMsgID);}  // nMsgID
			nLen += Translator.Serializer.GetMessageLength(this.header);
			// Counts are 4-byte ints that Save writes directly, hence sizeof(int) here instead of
			// a serializer length call.
			nLen += sizeof(int);  // list count
			foreach(long memberNo in this.memberNoList)
			{
				nLen += Translator.Serializer.GetLongLength(memberNo);
			}
			nLen += sizeof(int);  // map count
			foreach(KeyValuePair<long, Profile> entry in this.profileMap)
			{
				nLen += Translator.Serializer.GetLongLength(entry.Key);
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
			// The list and the map go out one after the other with separate counts, and nothing
			// here keeps their sizes or keys in step.
			stream.Write(IPAddress.HostToNetworkOrder(this.memberNoList.Count));
			foreach(long memberNo in this.memberNoList)
			{
				Translator.Serializer.SaveLong(stream, memberNo);
			}
			stream.Write(IPAddress.HostToNetworkOrder(this.profileMap.Count));
			foreach(KeyValuePair<long, Profile> entry in this.profileMap)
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
				if (nMsgID != AnsGetProfileList2.nMsgID) { throw new XDRException("AnsGetProfileList2.Load() - Invalid message identifier"); }
			}
			Translator.Serializer.LoadMessage(stream, this.header);
			{
			  // Reset before reading so that a reused object holds only what this stream carried.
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
			    Profile profile = new Profile();
			    Translator.Serializer.LoadMessage(stream, profile);
			    // Duplicate member numbers in the incoming map make Add throw an
			    // ArgumentException.
			    this.profileMap.Add(memberNo, profile);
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
