/*
 * Serializes a request carrying a member number, a game number, and sender phone, receiver phone
 * and receiver name strings. GetLength, Save and Load take the fields in the same fixed order
 * after the header: the long member number, then the int game number, then the three strings.
 * Unless the sub-message flag is set, the identifier is written and checked before everything
 * else.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public  sealed class ReqSendRecommendSms : IMessage
	{
		public	const int nMsgID = 235902090;

		/// <summary>
		/// When true, the identifier is skipped by all three serialization methods, so the writer
		/// and the reader must agree on this flag.
		/// </summary>
		private bool bSubMessageFlag;

		public	ReqHeader header = new ReqHeader();
		public 	long	memberNo;
		public 	int	gameNo;
		public 	string	senderPhoneNo;
		public 	string	receiverPhoneNo;
		public 	string	receiverName;

		public ReqSendRecommendSms()
		{
			this.bSubMessageFlag = false;
		}

		override public int GetID()
		{
			return nMsgID;
		}

		override public string GetName()
		{
			return "ReqSendRecommendSms";
		}

		override public int GetLength()
		{
			int nLength = 0;

			if (!this.bSubMessageFlag)
			{
				nLength += Serializer.GetIntLength(nMsgID);
			}
			nLength += Serializer.GetMessageLength(this.header);
			nLength += Serializer.GetLongLength(memberNo);
			nLength += Serializer.GetIntLength(gameNo);
			nLength += Serializer.GetStringLength(this.senderPhoneNo, "utf-8");
			nLength += Serializer.GetStringLength(this.receiverPhoneNo, "utf-8");
			nLength += Serializer.GetStringLength(this.receiverName, "utf-8");

			return nLength;
		}

		override public void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveLong(stream, memberNo);
			Serializer.SaveInt(stream, gameNo);
			Serializer.SaveString(stream, this.senderPhoneNo, "utf-8");
			Serializer.SaveString(stream, this.receiverPhoneNo, "utf-8");
			Serializer.SaveString(stream, this.receiverName, "utf-8");
		}

		override public void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msg_id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A mismatched identifier throws XDRException before any field is assigned.
				if (msg_id != nMsgID) throw new XDRException("ReqSendRecommendSms.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);

			memberNo = Serializer.LoadLong(stream);
			// Read as an int after the long member number; changing either type or swapping their
			// order would misalign every string that follows.
			gameNo = Serializer.LoadInt(stream);
			this.senderPhoneNo = Serializer.LoadString(stream, "utf-8");
			this.receiverPhoneNo = Serializer.LoadString(stream, "utf-8");
			this.receiverName = Serializer.LoadString(stream, "utf-8");
		}

		override public void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		override public bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
}
