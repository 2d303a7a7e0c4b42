/*
 * Encodes and decodes an answer message that carries an answer header, a list of member numbers
 * and a member-number-to-ProfileOnline map. Length calculation, writing and reading share one
 * field order. They also share a private flag that drops the leading message ID when the object is
 * embedded in another message, so a caller sizing a buffer must set that flag before calling
 * GetLength.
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
	public sealed class AnsGetProfileOnlineList : IMessage
	{
		public const int nMsgID = 154638890;

		/// <summary>
		/// Set to false in the constructor. SetSubMessageFlag changes it for nested use.
		/// </summary>
		private bool bSubMessageFlag;

		public AnsHeader header = new AnsHeader();

		public List<long> memberNoList = new List<long>();  //회원번호 리스트
		public Dictionary<long, ProfileOnline> profileMap = new Dictionary<long, ProfileOnline>();  //프로필 맵

		public AnsGetProfileOnlineList()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsGetProfileOnlineList";
		}
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag) {nLen += Translator.Serializer.GetIntLength(nMsgID);}  // nMsgID
			nLen += Translator.Serializer.GetMessageLength(this.header);
			// The list and map counts are plain ints written by Save, so each one adds
			// sizeof(int), 4 bytes, even when its collection is empty.
			nLen += sizeof(int);  // list count
			foreach(long memberNo in this.memberNoList)
			{
				nLen += Translator.Serializer.GetLongLength(memberNo);
			}
			nLen += sizeof(int);  // map count
			foreach(KeyValuePair<long, ProfileOnline> entry in this.profileMap)
			{
				// For a map of two entries this adds 2 × GetLongLength plus both ProfileOnline
				// message lengths.
				nLen += Translator.Serializer.GetLongLength(entry.Key);
				nLen += Translator.Serializer.GetMessageLength(entry.Value);
			}
			return nLen;
		}
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				// HostToNetworkOrder makes the ID and the counts big-endian, and Load undoes it
				// with NetworkToHostOrder.
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Translator.Serializer.SaveMessage(stream, this.header);
			stream.Write(IPAddress.HostToNetworkOrder(this.memberNoList.Count));
			foreach(long memberNo in this.memberNoList)
			{
				Translator.Serializer.SaveLong(stream, memberNo);
			}
			stream.Write(IPAddress.HostToNetworkOrder(this.profileMap.Count));
			foreach(KeyValuePair<long, ProfileOnline> entry in this.profileMap)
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
				if (nMsgID != AnsGetProfileOnlineList.nMsgID) { throw new XDRException("AnsGetProfileOnlineList.Load() - Invalid message identifier"); }
			}
			Translator.Serializer.LoadMessage(stream, this.header);
			{
			  // The list is cleared and refilled before the map is touched. If a read fails
			  // partway through the list, the map still holds its older entries.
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
			    ProfileOnline profileOnline = new ProfileOnline();
			    Translator.Serializer.LoadMessage(stream, profileOnline);
			    // A repeated member number in the stream makes Add throw and stops the load.
			    this.profileMap.Add(memberNo, profileOnline);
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
