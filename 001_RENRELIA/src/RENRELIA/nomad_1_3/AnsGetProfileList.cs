/*
 * Measures, writes and reads an answer message made of an answer header, a list of member numbers
 * and a map from member number to Profile. GetLength, Save and Load all walk the same order:
 * optional message ID, then header, then list count and items, then map count and key/profile
 * pairs. The private sub-message flag is shared by the three and decides whether the ID word is
 * present, so the writer and the reader must agree on it.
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
	public sealed class AnsGetProfileList : IMessage
	{
		public const int nMsgID = 223005978;

		/// <summary>
		/// True when the message is nested in another one. The ID is then not counted, not written
		/// and not checked.
		/// </summary>
		private bool bSubMessageFlag;

		public AnsHeader header = new AnsHeader();

		public List<long> memberNoList = new List<long>();  //회원번호 리스트
		public Dictionary<long, Profile> profileMap = new Dictionary<long, Profile>();  //프로필 맵

		public AnsGetProfileList()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsGetProfileList";
		}
		public override int GetLength()
		{
			int nLen = 0;
			// Worked case: a top-level message with two member numbers and one profile totals
			// GetIntLength(id) + header + 4 + 2 × GetLongLength + 4 + GetLongLength(key) + the
			// profile's message length.
			if (!bSubMessageFlag) {nLen += Translator.Serializer.GetIntLength(nMsgID);}  // nMsgID
			nLen += Translator.Serializer.GetMessageLength(this.header);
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
				// A wrong ID throws before any field is touched, so the earlier contents survive.
				if (nMsgID != AnsGetProfileList.nMsgID) { throw new XDRException("AnsGetProfileList.Load() - Invalid message identifier"); }
			}
			Translator.Serializer.LoadMessage(stream, this.header);
			{
			  // Clearing first makes a reused instance replace its contents rather than append. A
			  // count of zero or below leaves the list empty.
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
			    // A member number repeated in the stream makes Dictionary.Add throw, which leaves
			    // the map partly filled.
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
