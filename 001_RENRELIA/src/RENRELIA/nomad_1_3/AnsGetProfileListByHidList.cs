/*
 * Serializes an answer message that holds an answer header, a list of strings and a map from
 * string to Profile, with every string encoded as UTF-8. GetLength, Save and Load move through the
 * fields in one fixed order. The message ID sits at the front only when the object is not nested,
 * so the three methods must be edited together.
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
	public sealed class AnsGetProfileListByHidList : IMessage
	{
		public const int nMsgID = 150200346;

		/// <summary>
		/// Shared by GetLength, Save and Load. It is false by default, so a standalone message
		/// carries its ID.
		/// </summary>
		private bool bSubMessageFlag;

		public AnsHeader header = new AnsHeader();

		public List<string> hidList = new List<string>();  //회원번호 리스트
		public Dictionary<string, Profile> profileMap = new Dictionary<string, Profile>();  //프로필 맵

		public AnsGetProfileListByHidList()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsGetProfileListByHidList";
		}
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag) {nLen += Translator.Serializer.GetIntLength(nMsgID);}  // nMsgID
			nLen += Translator.Serializer.GetMessageLength(this.header);
			nLen += sizeof(int);  // list count
			foreach(string hid in this.hidList)
			{
				// Uses the same "utf-8" encoding name as Save and Load, so a change of encoding
				// must be made in all three places.
				nLen += Translator.Serializer.GetStringLength(hid, "utf-8");
			}
			nLen += sizeof(int);  // map count
			foreach(KeyValuePair<string, Profile> entry in this.profileMap)
			{
				// Map keys are sized exactly like list items. A map with one key adds
				// GetStringLength(key) plus the profile's GetMessageLength.
				nLen += Translator.Serializer.GetStringLength(entry.Key, "utf-8");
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
			stream.Write(IPAddress.HostToNetworkOrder(this.hidList.Count));
			foreach(string hid in this.hidList)
			{
				Translator.Serializer.SaveString(stream, hid, "utf-8");
			}
			stream.Write(IPAddress.HostToNetworkOrder(this.profileMap.Count));
			foreach(KeyValuePair<string, Profile> entry in this.profileMap)
			{
				Translator.Serializer.SaveString(stream, entry.Key, "utf-8");
				Translator.Serializer.SaveMessage(stream, entry.Value);
			}
		}
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// The ID check runs first, so a mismatch throws before the header or the
				// collections are cleared.
				if (nMsgID != AnsGetProfileListByHidList.nMsgID) { throw new XDRException("AnsGetProfileListByHidList.Load() - Invalid message identifier"); }
			}
			Translator.Serializer.LoadMessage(stream, this.header);
			{
			  // A count of zero or less skips the loop and leaves the list empty.
			  this.hidList.Clear();
			  int hidListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			  for (int i = 0; i < hidListCount; i++)
			  {
			    string hid = Translator.Serializer.LoadString(stream, "utf-8");
			    this.hidList.Add(hid);
			  }
                        }
			{
			  this.profileMap.Clear();
			  int profileMapCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			  for (int i = 0; i < profileMapCount; i++)
			  {
			    string hid = Translator.Serializer.LoadString(stream, "utf-8");
			    Profile profile = new Profile();
			    Translator.Serializer.LoadMessage(stream, profile);
			    // Dictionary's default string comparer is ordinal, so keys that differ only in
			    // case are kept apart, while an exact repeat throws.
			    this.profileMap.Add(hid, profile);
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
