/*
 * Encodes a request made of a request header, a game number, a member number, a count-prefixed
 * list of member numbers and a profile flag. Save writes these fields in a fixed order and Load
 * reads them in the same order. GetLength sums their sizes in the same sequence. The identifier is
 * written and checked only when the object is not flagged as a sub-message.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.Collections.Generic;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetGameMateRelationsByMemberNoList : IMessage
	{
		public const int nMsgID	= 119011146;
		private bool bSubMessageFlag;

		public ReqHeader header	= new ReqHeader();
		public int gameNo;
		public long memberNo;
		/// <summary>
		/// This list is sent as a four-byte count followed by each number in list order, placed
		/// after memberNo and before setProfile.
		/// </summary>
		public List<long> memberNoList = new List<long>();
		public bool setProfile;

		public ReqGetGameMateRelationsByMemberNoList()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetGameMateRelationsByMemberNoList";
		}

		public override int GetLength()
		{
			int length = 0;
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(ReqGetGameMateRelationsByMemberNoList.nMsgID);
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetIntLength(this.gameNo);
			length += Serializer.GetLongLength(this.memberNo);
			length += sizeof(int);	// add length for Vector length
			// For example, a list of three numbers adds four bytes for the count plus three
			// GetLongLength results, all counted before the flag.
			foreach (long paper in this.memberNoList)
			{
				length += Serializer.GetLongLength(paper);
			}
			length += Serializer.GetBooleanLength(this.setProfile);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(ReqGetGameMateRelationsByMemberNoList.nMsgID));
			Serializer.SaveMessage(stream, header);
			Serializer.SaveInt(stream, this.gameNo);
			Serializer.SaveLong(stream, this.memberNo);
			// The count is written as a four-byte big-endian int, which matches the sizeof(int)
			// counted above.
			stream.Write(IPAddress.HostToNetworkOrder(this.memberNoList.Count));
			foreach (long paper in this.memberNoList)
			{
				Serializer.SaveLong(stream, paper);
			}
			Serializer.SaveBoolean(stream, this.setProfile);
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nCheck != ReqGetGameMateRelationsByMemberNoList.nMsgID) throw new XDRException("ReqGetGameMateRelationsByMemberNoList.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, header);
			this.gameNo = Serializer.LoadInt(stream);
			this.memberNo = Serializer.LoadLong(stream);
			// Clearing drops numbers from an earlier Load of this object before the new ones are
			// added.
			this.memberNoList.Clear();

			// A count of zero or less leaves the list empty; otherwise one long is read per entry.
			int memberNoListSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());		
			for (int i = 0; i < memberNoListSize; i++)
			{
				long paper = Serializer.LoadLong(stream);
				this.memberNoList.Add(paper);
			}
			// The flag comes last, matching its position in Save.
			this.setProfile	= Serializer.LoadBoolean(stream);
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
