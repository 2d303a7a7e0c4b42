/*
 * Encodes a request made of a request header, a game number, a member number and an opponent
 * number. GetLength, Save and Load each handle these fields in that order. The message identifier
 * is counted, written and checked only when the sub-message flag is false.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetSocialExtraData : IMessage
	{
		public const int nMsgID	= 127963258;
		private bool bSubMessageFlag;

		public ReqHeader header	= new ReqHeader();
		public int gameNo;
		public long memberNo;
		public long opponent;

		public ReqGetSocialExtraData()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetSocialExtraData";
		}

		public override int GetLength()
		{
			int length = 0;
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(ReqGetSocialExtraData.nMsgID);
			length += Serializer.GetMessageLength(header);
			// The game number is an int and the two numbers after it are longs; GetLength must use
			// the same kinds as Save and Load.
			length += Serializer.GetIntLength(this.gameNo);
			length += Serializer.GetLongLength(this.memberNo);
			length += Serializer.GetLongLength(this.opponent);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(ReqGetSocialExtraData.nMsgID));
			Serializer.SaveMessage(stream, header);
			Serializer.SaveInt(stream, this.gameNo);
			Serializer.SaveLong(stream, this.memberNo);
			Serializer.SaveLong(stream, this.opponent);
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// Any identifier other than this message's throws XDRException, and the fields are
				// left unchanged.
				if (nCheck != ReqGetSocialExtraData.nMsgID) throw new XDRException("ReqGetSocialExtraData.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, header);
			this.gameNo = Serializer.LoadInt(stream);
			this.memberNo = Serializer.LoadLong(stream);
			// memberNo and opponent are both longs, so reading them in the wrong order would swap
			// them silently.
			this.opponent = Serializer.LoadLong(stream);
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
