/*
 * Serializes one social data entry: an opponent number, then a count-prefixed set of UTF-8
 * key/value string pairs. GetLength adds up the bytes that Save writes, and Load reads the same
 * fields back in the same order, so all three must change together. ReqSetAdditionalSocialData
 * carries a list of these entries inside its own encoding.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.Collections.Generic;
using System;

namespace RENRELIA.nomad_1_3
{
	public sealed class AdditionalSocialData : IMessage
	{
		public const int nMsgID	= 219474170;
		/// <summary>
		/// When true, the leading message identifier is neither counted, written nor checked, so
		/// the encoding starts directly at the opponent number.
		/// </summary>
		private bool bSubMessageFlag;

		public long opponent;
		public Dictionary<String, String> data	= new Dictionary<String, String>();

		public AdditionalSocialData()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "AdditionalSocialData";
		}

		public override int GetLength()
		{
			int length = 0;
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(AdditionalSocialData.nMsgID);
			length += Serializer.GetLongLength(this.opponent);
			length += sizeof(int);	// add length for Vector length
			// Each pair adds the encoded length of its key and of its value, so two pairs add four
			// string lengths on top of the four-byte count.
			foreach (KeyValuePair<String, String> paper in this.data)
			{
				length += Serializer.GetStringLength(paper.Key, "utf-8");
				length += Serializer.GetStringLength(paper.Value, "utf-8");
			}
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(AdditionalSocialData.nMsgID));
			Serializer.SaveLong(stream, this.opponent);
			// The count is written as a four-byte big-endian int, which matches the sizeof(int)
			// that GetLength adds for it.
			stream.Write(IPAddress.HostToNetworkOrder(this.data.Count));
			foreach (KeyValuePair<String, String> paper in this.data)
			{
				Serializer.SaveString(stream, paper.Key, "utf-8");
				Serializer.SaveString(stream, paper.Value, "utf-8");
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nCheck != AdditionalSocialData.nMsgID) throw new XDRException("AdditionalSocialData.Load() - Invalid message identifier");
			}
			this.opponent = Serializer.LoadLong(stream);
			// Clearing first keeps entries from an earlier Load of this object out of the result.
			this.data.Clear();
			// A count of zero or less skips the loop and leaves the dictionary empty.
			int dataSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < dataSize; i++)
			{
				String key = Serializer.LoadString(stream, "utf-8");
				String value = Serializer.LoadString(stream, "utf-8");
				// Dictionary.Add throws if the stream repeats a key, so decoding fails on
				// duplicate keys.
				this.data.Add(key, value);
			}
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
}
