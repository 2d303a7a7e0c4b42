/*
 * Encodes and decodes a request carrying a member number and a package id as a binary message.
 * GetLength sizes the output, Save writes it, and Load reads the same fields back in the same
 * order. Unless the sub-message flag is set, the message starts with its identifier in network
 * byte order, and Load checks that identifier before reading anything else.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public  sealed class ReqApproveLineMissionStickerDownload : IMessage
	{
		public	const int nMsgID = 146332842;

		/// <summary>
		/// When true, the identifier is left out of GetLength, Save and Load alike, so the writer
		/// and the reader must set this flag the same way.
		/// </summary>
		private bool bSubMessageFlag;

		public	ReqHeader header = new ReqHeader();
		public 	long	memberNo;
		public 	string	packageId;

		public ReqApproveLineMissionStickerDownload()
		{
			this.bSubMessageFlag = false;
		}

		override public int GetID()
		{
			return nMsgID;
		}

		override public string GetName()
		{
			return "ReqApproveLineMissionStickerDownload";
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
			nLength += Serializer.GetStringLength(this.packageId, "utf-8");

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
			Serializer.SaveString(stream, this.packageId, "utf-8");
		}

		override public void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msg_id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A mismatched identifier stops the load with XDRException before the header or
				// any field is read.
				if (msg_id != nMsgID) throw new XDRException("ReqApproveLineMissionStickerDownload.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);

			memberNo = Serializer.LoadLong(stream);
			this.packageId = Serializer.LoadString(stream, "utf-8");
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
