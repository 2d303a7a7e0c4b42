/*
 * Encodes a request made of a request header, a game number, a member number and a count-prefixed
 * list of AdditionalSocialData entries, each encoded as a nested message. GetLength and Save
 * handle each entry through Serializer.GetMessageLength and SaveMessage. Load builds a new
 * AdditionalSocialData for each entry and fills it through LoadMessage. Save and Load must keep
 * the same field order, and GetLength must count the same fields.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.Collections.Generic;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqSetAdditionalSocialData : IMessage
	{
		public const int nMsgID = 134510666;
		private bool bSubMessageFlag;

		public ReqHeader header = new ReqHeader();
		public int gameNo;
		public long memberNo;
		/// <summary>
		/// Each entry carries its own opponent number and key/value map, and entries stay in list
		/// order on the wire.
		/// </summary>
		public List<AdditionalSocialData> additionalSocialDataList = new List<AdditionalSocialData>();

		public ReqSetAdditionalSocialData()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqSetAdditionalSocialData";
		}

		public override int GetLength()
		{
			int length = 0;
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(ReqSetAdditionalSocialData.nMsgID);
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetIntLength(this.gameNo);
			length += Serializer.GetLongLength(this.memberNo);
			length += sizeof(int);	// add length for Vector length
			// Each entry adds its full nested message length, so two entries add four bytes of
			// count plus two GetMessageLength results.
			foreach (IMessage paper in this.additionalSocialDataList)
			{
				length += Serializer.GetMessageLength(paper);
			}
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(ReqSetAdditionalSocialData.nMsgID));
			Serializer.SaveMessage(stream, header);
			Serializer.SaveInt(stream, this.gameNo);
			Serializer.SaveLong(stream, this.memberNo);
			// The entry count is written as a four-byte big-endian int, which matches the
			// sizeof(int) counted above.
			stream.Write(IPAddress.HostToNetworkOrder(this.additionalSocialDataList.Count));
			foreach (IMessage paper in this.additionalSocialDataList)
			{
				Serializer.SaveMessage(stream, paper);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nCheck != ReqSetAdditionalSocialData.nMsgID) throw new XDRException("ReqSetAdditionalSocialData.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, header);
			this.gameNo = Serializer.LoadInt(stream);
			this.memberNo = Serializer.LoadLong(stream);
			// Clearing drops entries from an earlier Load of this object.
			this.additionalSocialDataList.Clear();

			// A count of zero or less reads no entries and leaves the list empty.
			int additionalSocialDataListSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());		
			for (int i = 0; i < additionalSocialDataListSize; i++)
			{
				// A new instance per entry keeps each entry's dictionary separate.
				AdditionalSocialData paper = new AdditionalSocialData();
				Serializer.LoadMessage(stream, paper);
				this.additionalSocialDataList.Add(paper);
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
