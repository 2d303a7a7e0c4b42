using System.Collections.Generic;
using System.IO;

namespace RENRELIA.nomad_1_3
{
	/// <summary>
	/// Chấp nhận yêu cầu thông qua nhận vật phẩm.
	/// </summary>
	public sealed class DeliveryResponse2 : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// ID của thông điệp này.
		/// </summary>
		public const int nMsgID = 13943146;

		/// <summary>
		/// Ngược lại với <see cref="DeliveryResponse" />, tin nhắn này là giao diện người dùng cho phép viết đồng thời nhiều vật phẩm trong cặp hàng loạt.
		/// </summary>
		public List<long> itemDeliverySequences = new List<long>();

		/// <summary>
		/// Ngược lại với <see cref="DeliveryResponse" />, tin nhắn này là giao diện người dùng cho phép viết đồng thời nhiều vật phẩm trong cặp hàng loạt.
		/// </summary>
		public List<string> itemIds = new List<string>();

		/// <summary>
		/// Ngược lại với <see cref="DeliveryResponse" />, tin nhắn này là giao diện người dùng cho phép viết đồng thời nhiều vật phẩm trong cặp hàng loạt.
		/// </summary>
		public List<int> itemQuantities = new List<int>();

		/// <summary>
		/// Ngược lại với <see cref="DeliveryResponse" />, tin nhắn này là giao diện người dùng cho phép viết đồng thời nhiều vật phẩm trong cặp hàng loạt.
		/// </summary>
		public List<string> itemGiveReasonCodes = new List<string>();

		/// <summary>
		/// Ngược lại với <see cref="DeliveryResponse" />, tin nhắn này là giao diện người dùng cho phép viết đồng thời nhiều vật phẩm trong cặp hàng loạt.
		/// </summary>
		public List<string> itemGiveReasonKeys = new List<string>();

		/// <summary>
		/// Ngược lại với <see cref="DeliveryResponse" />, tin nhắn này là giao diện người dùng cho phép viết đồng thời nhiều vật phẩm trong cặp hàng loạt.
		/// </summary>
		public List<string> itemGiveInfos = new List<string>();

		/// <summary>
		/// Đây là tin nhắn dùng để trả mã số giao dịch giao hàng.
		/// </summary>
		public long deliveryTxId;

		/// <summary>
		/// Đây là số hội viên.
		/// </summary>
		public long memberNo;

		/// <summary>
		/// Đây là game ID.
		/// </summary>
		public int gameNo;

		/// <summary>
		/// Đây là tên người đang yêu cầu thông điệp.
		/// </summary>
		public string requester; // encoding: utf-8

		/// <summary>
		/// Đây là sự kiện số.
		/// </summary>
		public int eventNo;

		/// <summary>
		/// Đây là lệnh giao hàng.
		/// </summary>
		public string deliveryStatus; // encoding: utf-8

		/// <summary>
		/// Đây là một mã lệnh giao hàng.
		/// </summary>
		public int code;

		/// <summary>
		/// Đây là thời gian hiện tại.
		/// </summary>
		public long currentTime;

		public string message; // encoding: utf-8

		/// <summary>
		/// Đây là biên lai giao hàng.
		/// </summary>
		public string deliveryReceipt; // encoding: utf-8

		/// <summary>
		/// Đây là nhận kết quả giao hàng ở dạng mảng JSON được nén rỗng.
		/// </summary>
		public string compactJsonResult; // encoding: utf-8

		/// <summary>
		/// When set, this message is nested inside another, so GetLength, Save and Load all skip
		/// the leading message ID. All three must agree on the flag, or the byte count and the
		/// stream position drift by the size of the ID.
		/// </summary>
		private bool bSubMessageFlag;

		/// <summary>
		/// Hàm khởi tạo.
		/// </summary>
		public DeliveryResponse2()
		{
			// A new instance is top-level by default and carries its own ID on the wire.
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID; // 13943146
		}

		public override string GetName()
		{
			return "DeliveryResponse2";
		}

		/// <summary>
		/// Nhận chiều dài của thông điệp này.
		/// </summary>
		/// <returns>Chiều dài (tính bằng byte) của tin nhắn này.</returns>
		public override int GetLength()
		{
			// The sum here must match exactly the bytes Save writes, in the same fields and under
			// the same flag. A caller sizing a buffer from this value would otherwise get a short
			// or padded message.
			int nLength = 0;

			// The ID is counted only for a top-level message, matching the guarded write in Save
			// and the guarded check in Load.
			if (!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}

			nLength += XDR.Translator.Serializer.GetLongLength(deliveryTxId);
			nLength += XDR.Translator.Serializer.GetLongLength(memberNo);
			nLength += XDR.Translator.Serializer.GetIntLength(gameNo);
			nLength += XDR.Translator.Serializer.GetStringLength(requester, "utf-8");
			nLength += XDR.Translator.Serializer.GetIntLength(eventNo);
			nLength += XDR.Translator.Serializer.GetStringLength(deliveryStatus, "utf-8");
			nLength += XDR.Translator.Serializer.GetIntLength(code);
			nLength += XDR.Translator.Serializer.GetLongLength(currentTime);
			nLength += XDR.Translator.Serializer.GetStringLength(message, "utf-8");

			// The 4 bytes cover the raw Int32 element count that Save writes before each list.
			// With two sequences this list adds 4 + 2 × GetLongLength. An empty list still costs
			// its 4 count bytes, so the six lists add 24 bytes even when all are empty.
			nLength += 4; // For the count of this parameter
			foreach (long val in itemDeliverySequences)
			{
				nLength += XDR.Translator.Serializer.GetLongLength(val);
			}

			nLength += 4; // For the count of this parameter
			foreach (string val in itemIds)
			{
				nLength += XDR.Translator.Serializer.GetStringLength(val, "utf-8");
			}

			nLength += 4; // For the count of this parameter
			foreach (int val in itemQuantities)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(val);
			}

			nLength += 4; // For the count of this parameter
			foreach (string val in itemGiveReasonCodes)
			{
				nLength += XDR.Translator.Serializer.GetStringLength(val, "utf-8");
			}

			nLength += 4; // For the count of this parameter
			foreach (string val in itemGiveReasonKeys)
			{
				nLength += XDR.Translator.Serializer.GetStringLength(val, "utf-8");
			}

			// deliveryReceipt and compactJsonResult come between the fifth list and itemGiveInfos,
			// not in declaration order. The order here must stay the same as in Save and Load.
			nLength += XDR.Translator.Serializer.GetStringLength(deliveryReceipt, "utf-8");
			nLength += XDR.Translator.Serializer.GetStringLength(compactJsonResult, "utf-8");

			// itemGiveInfos is the last field on the wire even though it is declared with the
			// other lists. Moving it in any one of the three methods breaks decoding.
			nLength += 4; // For the count of this parameter
			foreach (string val in itemGiveInfos)
			{
				nLength += XDR.Translator.Serializer.GetStringLength(val, "utf-8");
			}

			return nLength;
		}

		/// <summary>
		/// Ghi thông điệp này vào một suối XDR.
		/// </summary>
		/// <param name="stream">Các XDR suối để viết các thông điệp vào.</param>
		public override void Save(BinaryWriter stream)
		{
			// The ID is written big-endian through HostToNetworkOrder, as XDR requires, and only
			// when this is not a sub-message.
			if (!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			XDR.Translator.Serializer.SaveLong(stream, deliveryTxId);
			XDR.Translator.Serializer.SaveLong(stream, memberNo);
			XDR.Translator.Serializer.SaveInt(stream, gameNo);
			XDR.Translator.Serializer.SaveString(stream, requester, "utf-8");
			XDR.Translator.Serializer.SaveInt(stream, eventNo);
			XDR.Translator.Serializer.SaveString(stream, deliveryStatus, "utf-8");
			XDR.Translator.Serializer.SaveInt(stream, code);
			XDR.Translator.Serializer.SaveLong(stream, currentTime);
			XDR.Translator.Serializer.SaveString(stream, message, "utf-8");

			// Each list is written as a big-endian Int32 count followed by its elements. The six
			// counts are written independently, so lists of different lengths are sent as they
			// are. Nothing here checks that the item lists line up index by index.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(itemDeliverySequences.Count)); // Array count
			foreach (long val in itemDeliverySequences)
			{
				XDR.Translator.Serializer.SaveLong(stream, val);
			}

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(itemIds.Count)); // Array count
			foreach (string val in itemIds)
			{
				XDR.Translator.Serializer.SaveString(stream, val, "utf-8");
			}

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(itemQuantities.Count)); // Array count
			foreach (int val in itemQuantities)
			{
				XDR.Translator.Serializer.SaveInt(stream, val);
			}

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(itemGiveReasonCodes.Count)); // Array count
			foreach (string val in itemGiveReasonCodes)
			{
				XDR.Translator.Serializer.SaveString(stream, val, "utf-8");
			}

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(itemGiveReasonKeys.Count)); // Array count
			foreach (string val in itemGiveReasonKeys)
			{
				XDR.Translator.Serializer.SaveString(stream, val, "utf-8");
			}

			// These two strings sit between the reason-key list and the info list. Load reads them
			// at the same point.
			XDR.Translator.Serializer.SaveString(stream, deliveryReceipt, "utf-8");
			XDR.Translator.Serializer.SaveString(stream, compactJsonResult, "utf-8");

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(itemGiveInfos.Count)); // Array count
			foreach (string val in itemGiveInfos)
			{
				XDR.Translator.Serializer.SaveString(stream, val, "utf-8");
			}
		}

		public override void Load(BinaryReader stream)
		{
			// The ID is read and checked only for a top-level message. A mismatch throws
			// XDRException after the 4 ID bytes have already been consumed from the stream. No
			// field is assigned in that case.
			if (!bSubMessageFlag)
			{
				int msgId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					// Thrown before any field is touched, so the instance keeps whatever values it
					// held before the call.
					throw new XDR.XDRException("DeliveryResponse2.Load() - Invalid message identifier");
				}
			}

			// Fields are read in the same order Save writes them. Any reorder has to be made in
			// GetLength, Save and Load together.
			deliveryTxId = XDR.Translator.Serializer.LoadLong(stream);
			memberNo = XDR.Translator.Serializer.LoadLong(stream);
			gameNo = XDR.Translator.Serializer.LoadInt(stream);
			requester = XDR.Translator.Serializer.LoadString(stream, "utf-8");
			eventNo = XDR.Translator.Serializer.LoadInt(stream);
			deliveryStatus = XDR.Translator.Serializer.LoadString(stream, "utf-8");
			code = XDR.Translator.Serializer.LoadInt(stream);
			currentTime = XDR.Translator.Serializer.LoadLong(stream);
			message = XDR.Translator.Serializer.LoadString(stream, "utf-8");

			// The list is cleared first, so loading into a reused instance replaces the earlier
			// items instead of appending to them.
			itemDeliverySequences.Clear();
			// A zero or negative count leaves the list empty, because the loop body never runs. A
			// count larger than the remaining data makes BinaryReader run past the end of the
			// stream and throw EndOfStreamException. In that case the fields already read stay
			// assigned.
			int itemDeliverySequences_count = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < itemDeliverySequences_count; ++i)
            {
                long nested_i_itemDeliverySequences = XDR.Translator.Serializer.LoadLong(stream);
                itemDeliverySequences.Add(nested_i_itemDeliverySequences);
            }

			itemIds.Clear();
			int itemIds_count = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < itemIds_count; ++i)
            {
                string nested_i_itemIds = XDR.Translator.Serializer.LoadString(stream, "utf-8");
                itemIds.Add(nested_i_itemIds);
            }

			itemQuantities.Clear();
			int itemQuantities_count = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < itemQuantities_count; ++i)
            {
                int nested_i_itemQuantities = XDR.Translator.Serializer.LoadInt(stream);
                itemQuantities.Add(nested_i_itemQuantities);
            }

			itemGiveReasonCodes.Clear();
			int itemGiveReasonCodes_count = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < itemGiveReasonCodes_count; ++i)
            {
                string nested_i_itemGiveReasonCodes = XDR.Translator.Serializer.LoadString(stream, "utf-8");
                itemGiveReasonCodes.Add(nested_i_itemGiveReasonCodes);
            }

			itemGiveReasonKeys.Clear();
			int itemGiveReasonKeys_count = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < itemGiveReasonKeys_count; ++i)
            {
                string nested_i_itemGiveReasonKeys = XDR.Translator.Serializer.LoadString(stream, "utf-8");
                itemGiveReasonKeys.Add(nested_i_itemGiveReasonKeys);
            }

            // Read at this point to mirror Save, between the reason-key list and the info list.
            deliveryReceipt = XDR.Translator.Serializer.LoadString(stream, "utf-8");
			compactJsonResult = XDR.Translator.Serializer.LoadString(stream, "utf-8");

			// The last list on the wire. Clearing it first keeps a reused instance from carrying
			// over earlier entries.
			itemGiveInfos.Clear();
			int itemGiveInfos_count = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < itemGiveInfos_count; ++i)
            {
                string nested_i_itemGiveInfos = XDR.Translator.Serializer.LoadString(stream, "utf-8");
                itemGiveInfos.Add(nested_i_itemGiveInfos);
            }
		}

		/// <summary>
		/// Changing the flag changes the wire layout: the ID is added or dropped. Set it before
		/// calling GetLength, Save or Load, and keep it the same for all of them.
		/// </summary>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}


	/// <summary>
	///Đây là một tin RQ được nhận sau một lệnh <see cref="ReqRequestItemDelivery" />.
	/// </summary>
	public sealed class AnsRequestItemDelivery : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// ID của thông điệp này.
		/// </summary>
		public const int nMsgID = 196325386;

		/// <summary>
		/// Tiêu đề tin trả lời.
		/// </summary>
		public AnsHeader header = new AnsHeader();

		/// <summary>
		/// Đây là kết quả giao hàng.
		/// </summary>
		public DeliveryResponse deliveryResponse = new DeliveryResponse();

		/// <summary>
		/// Same meaning as in DeliveryResponse2. When set, the ID prefix is left out of the length,
		/// the write and the read.
		/// </summary>
		private bool bSubMessageFlag;

		/// <summary>
		/// Hàm khởi tạo.
		/// </summary>
		public AnsRequestItemDelivery()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID; // 196325386
		}

		public override string GetName()
		{
			return "AnsRequestItemDelivery";
		}

		/// <summary>
		/// Nhận chiều dài của thông điệp này.
		/// </summary>
		/// <returns>Chiều dài (tính bằng byte) của tin nhắn này.</returns>
		public override int GetLength()
		{
			int nLength = 0;

			if (!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}

			// The header always comes first and the delivery body second. GetLength, Save and Load
			// all keep this order.
			nLength += XDR.Translator.Serializer.GetMessageLength(header);
			nLength += XDR.Translator.Serializer.GetMessageLength(deliveryResponse);
			return nLength;
		}

		/// <summary>
		/// Ghi thông điệp này vào một suối XDR.
		/// </summary>
		/// <param name="stream">Các XDR suối để viết các thông điệp vào.</param>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			XDR.Translator.Serializer.SaveMessage(stream, header);
			XDR.Translator.Serializer.SaveMessage(stream, deliveryResponse);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				// A reader that gets a different message ID stops here with XDRException, before
				// reading the header or body.
				int msgId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new XDR.XDRException("AnsRequestItemDelivery.Load() - Invalid message identifier");
				}
			}

			// The header is loaded into the existing header instance before the body. The body is
			// DeliveryResponse, not DeliveryResponse2, so this layout differs from
			// AnsRequestItemDelivery2.
			XDR.Translator.Serializer.LoadMessage(stream, header);
			XDR.Translator.Serializer.LoadMessage(stream, deliveryResponse);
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


	/// <summary>
	///Đây là một tin RQ được nhận sau một lệnh <see cref="ReqRequestItemDelivery2" />.
	/// </summary>
	public sealed class AnsRequestItemDelivery2 : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// ID của thông điệp này.
		/// </summary>
		public const int nMsgID = 69137930;

		/// <summary>
		/// Tiêu đề tin trả lời.
		/// </summary>
		public AnsHeader header = new AnsHeader();

		/// <summary>
		/// Đây là kết quả giao hàng.
		/// </summary>
		public DeliveryResponse2 deliveryResponse = new DeliveryResponse2();

		private bool bSubMessageFlag;

		/// <summary>
		/// Hàm khởi tạo.
		/// </summary>
		public AnsRequestItemDelivery2()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID; // 69137930
		}

		public override string GetName()
		{
			return "AnsRequestItemDelivery2";
		}

		/// <summary>
		/// Nhận chiều dài của thông điệp này.
		/// </summary>
		/// <returns>Chiều dài (tính bằng byte) của tin nhắn này.</returns>
		public override int GetLength()
		{
			int nLength = 0;

			if (!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}

			nLength += XDR.Translator.Serializer.GetMessageLength(header);
			// The body here is DeliveryResponse2, so its length includes the six list counts and
			// their elements.
			nLength += XDR.Translator.Serializer.GetMessageLength(deliveryResponse);
			return nLength;
		}

		/// <summary>
		/// Ghi thông điệp này vào một suối XDR.
		/// </summary>
		/// <param name="stream">Các XDR suối để viết các thông điệp vào.</param>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			XDR.Translator.Serializer.SaveMessage(stream, header);
			XDR.Translator.Serializer.SaveMessage(stream, deliveryResponse);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new XDR.XDRException("AnsRequestItemDelivery2.Load() - Invalid message identifier");
				}
			}

			XDR.Translator.Serializer.LoadMessage(stream, header);
			// The body is decoded with DeliveryResponse2's field order, including the list
			// section.
			XDR.Translator.Serializer.LoadMessage(stream, deliveryResponse);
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

	/// <summary>
	///Đây là một tin RQ được nhận sau một lệnh <see cref="ReqFinishItemDelivery" />.
	/// </summary>
	public sealed class AnsFinishItemDelivery : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// ID của thông điệp này.
		/// </summary>
		public const int nMsgID = 187424202;

		/// <summary>
		/// Tiêu đề tin trả lời.
		/// </summary>
		public AnsHeader header = new AnsHeader();

		/// <summary>
		/// Đây là kết quả giao hàng.
		/// </summary>
		public DeliveryResponse deliveryResponse = new DeliveryResponse();

		private bool bSubMessageFlag;

		/// <summary>
		/// Hàm khởi tạo.
		/// </summary>
		public AnsFinishItemDelivery()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID; // 187424202
		}

		public override string GetName()
		{
			return "AnsFinishItemDelivery";
		}

		/// <summary>
		/// Nhận chiều dài của thông điệp này.
		/// </summary>
		/// <returns>Chiều dài (tính bằng byte) của tin nhắn này.</returns>
		public override int GetLength()
		{
			int nLength = 0;

			if (!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}

			nLength += XDR.Translator.Serializer.GetMessageLength(header);
			// Same layout as AnsRequestItemDelivery, with a header followed by a DeliveryResponse
			// body. Only the message ID tells them apart on the wire.
			nLength += XDR.Translator.Serializer.GetMessageLength(deliveryResponse);
			return nLength;
		}

		/// <summary>
		/// Ghi thông điệp này vào một suối XDR.
		/// </summary>
		/// <param name="stream">Các XDR suối để viết các thông điệp vào.</param>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			XDR.Translator.Serializer.SaveMessage(stream, header);
			XDR.Translator.Serializer.SaveMessage(stream, deliveryResponse);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					// The ID check is the only thing that separates this message from others with
					// the same layout.
					throw new XDR.XDRException("AnsFinishItemDelivery.Load() - Invalid message identifier");
				}
			}

			XDR.Translator.Serializer.LoadMessage(stream, header);
			XDR.Translator.Serializer.LoadMessage(stream, deliveryResponse);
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


	/// <summary>
	///Đây là một tin RQ được nhận sau một lệnh <see cref="ReqFinishItemDelivery2" />.
	/// </summary>
	public sealed class AnsFinishItemDelivery2 : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// ID của thông điệp này.
		/// </summary>
		public const int nMsgID = 252815306;

		/// <summary>
		/// Tiêu đề tin trả lời.
		/// </summary>
		public AnsHeader header = new AnsHeader();

		/// <summary>
		/// Đây là kết quả giao hàng.
		/// </summary>
		public DeliveryResponse2 deliveryResponse = new DeliveryResponse2();

		private bool bSubMessageFlag;

		/// <summary>
		/// Hàm khởi tạo.
		/// </summary>
		public AnsFinishItemDelivery2()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID; // 252815306
		}

		public override string GetName()
		{
			return "AnsFinishItemDelivery2";
		}

		/// <summary>
		/// Nhận chiều dài của thông điệp này.
		/// </summary>
		/// <returns>Chiều dài (tính bằng byte) của tin nhắn này.</returns>
		public override int GetLength()
		{
			int nLength = 0;

			if (!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}

			nLength += XDR.Translator.Serializer.GetMessageLength(header);
			// Same layout as AnsRequestItemDelivery2. Only the ID differs.
			nLength += XDR.Translator.Serializer.GetMessageLength(deliveryResponse);
			return nLength;
		}

		/// <summary>
		/// Ghi thông điệp này vào một suối XDR.
		/// </summary>
		/// <param name="stream">Các XDR suối để viết các thông điệp vào.</param>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			XDR.Translator.Serializer.SaveMessage(stream, header);
			XDR.Translator.Serializer.SaveMessage(stream, deliveryResponse);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					// The ID check is the only thing that separates this message from
					// AnsRequestItemDelivery2, which has the same layout.
					throw new XDR.XDRException("AnsFinishItemDelivery2.Load() - Invalid message identifier");
				}
			}

			XDR.Translator.Serializer.LoadMessage(stream, header);
			XDR.Translator.Serializer.LoadMessage(stream, deliveryResponse);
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

	/// <summary>
	///Đây là một phản hồi tin nhắn được nhận sau khi nhận được <see cref="ReqVerifyDeliveryReceipt" /> tin nhắn.
	/// </summary>
	public sealed class AnsVerifyDeliveryReceipt : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// ID của thông điệp này.
		/// </summary>
		public const int nMsgID = 53162826;

		/// <summary>
		/// Tiêu đề tin trả lời.
		/// </summary>
		public AnsHeader header = new AnsHeader();

		/// <summary>
		/// Đây là nhận kết quả giao hàng.
		/// </summary>
		public DeliveryResponse deliveryResponse = new DeliveryResponse();

		private bool bSubMessageFlag;

		/// <summary>
		/// Hàm khởi tạo.
		/// </summary>
		public AnsVerifyDeliveryReceipt()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID; // 53162826
		}

		public override string GetName()
		{
			return "AnsVerifyDeliveryReceipt";
		}

		/// <summary>
		/// Nhận chiều dài của thông điệp này.
		/// </summary>
		/// <returns>Chiều dài (tính bằng byte) của tin nhắn này.</returns>
		public override int GetLength()
		{
			int nLength = 0;

			if (!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}

			nLength += XDR.Translator.Serializer.GetMessageLength(header);
			// The body is the single-item DeliveryResponse, with the same layout as
			// AnsRequestItemDelivery.
			nLength += XDR.Translator.Serializer.GetMessageLength(deliveryResponse);
			return nLength;
		}

		/// <summary>
		/// Ghi thông điệp này vào một suối XDR.
		/// </summary>
		/// <param name="stream">Các XDR suối để viết các thông điệp vào.</param>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			XDR.Translator.Serializer.SaveMessage(stream, header);
			XDR.Translator.Serializer.SaveMessage(stream, deliveryResponse);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new XDR.XDRException("AnsVerifyDeliveryReceipt.Load() - Invalid message identifier");
				}
			}

			XDR.Translator.Serializer.LoadMessage(stream, header);
			XDR.Translator.Serializer.LoadMessage(stream, deliveryResponse);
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

	/// <summary>
	///Đây là một thông điệp phản hồi được nhận sau <see cref="ReqJpDrametorGetCoinBalance" /> cái kia.
	/// </summary>
	public sealed class AnsJpDrametorGetCoinBalance : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// ID của thông điệp này.
		/// </summary>
		public const int nMsgID = 142577594;

		/// <summary>
		/// Tiêu đề tin trả lời.
		/// </summary>
		public AnsHeader header = new AnsHeader();

		/// <summary>
		/// Đây là tổng số tiền mua hàng.
		/// </summary>
		public long chrg1Bal;

		/// <summary>
		/// Đây là số tiền ghi nợ.
		/// </summary>
		public long chrg2Bal;

		/// <summary>
		/// Đây là số tiền thanh toán.
		/// </summary>
		public long chrg3Bal;

		/// <summary>
		/// Đây là số dư bồi thường.
		/// </summary>
		public long chrg4Bal;

		/// <summary>
		/// Đây là tổng số dư.
		/// </summary>
		public long totBal;

		/// <summary>
		/// Field này là một trường dành riêng để mở rộng.
		/// </summary>
		public string reserved; // encoding: utf-8

		private bool bSubMessageFlag;

		/// <summary>
		/// Hàm khởi tạo.
		/// </summary>
		public AnsJpDrametorGetCoinBalance()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID; // 142577594
		}

		public override string GetName()
		{
			return "AnsJpDrametorGetCoinBalance";
		}

		/// <summary>
		/// Nhận chiều dài của thông điệp này.
		/// </summary>
		/// <returns>Chiều dài (tính bằng byte) của tin nhắn này.</returns>
		public override int GetLength()
		{
			int nLength = 0;

			if (!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}

			// The header comes first, then five longs in a fixed order, with totBal after the four
			// chrg balances, then the reserved string. Save and Load follow the same sequence.
			nLength += XDR.Translator.Serializer.GetMessageLength(header);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg1Bal);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg2Bal);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg3Bal);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg4Bal);
			nLength += XDR.Translator.Serializer.GetLongLength(totBal);
			// reserved is counted even when unused, so its length counts toward the total like any
			// other string.
			nLength += XDR.Translator.Serializer.GetStringLength(reserved, "utf-8");
			return nLength;
		}

		/// <summary>
		/// Ghi thông điệp này vào một suối XDR.
		/// </summary>
		/// <param name="stream">Các XDR suối để viết các thông điệp vào.</param>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			XDR.Translator.Serializer.SaveMessage(stream, header);
			// The balances are written in chrg1..chrg4 then totBal order. The reader assigns the
			// values purely by position, so swapping two lines silently swaps the values.
			XDR.Translator.Serializer.SaveLong(stream, chrg1Bal);
			XDR.Translator.Serializer.SaveLong(stream, chrg2Bal);
			XDR.Translator.Serializer.SaveLong(stream, chrg3Bal);
			XDR.Translator.Serializer.SaveLong(stream, chrg4Bal);
			XDR.Translator.Serializer.SaveLong(stream, totBal);
			XDR.Translator.Serializer.SaveString(stream, reserved, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new XDR.XDRException("AnsJpDrametorGetCoinBalance.Load() - Invalid message identifier");
				}
			}

			// The header is read before the balances, mirroring Save.
			XDR.Translator.Serializer.LoadMessage(stream, header);
			chrg1Bal = XDR.Translator.Serializer.LoadLong(stream);
			chrg2Bal = XDR.Translator.Serializer.LoadLong(stream);
			chrg3Bal = XDR.Translator.Serializer.LoadLong(stream);
			chrg4Bal = XDR.Translator.Serializer.LoadLong(stream);
			totBal = XDR.Translator.Serializer.LoadLong(stream);
			// reserved is read last. Any field added later would have to follow it in all three
			// methods to keep the same leading layout.
			reserved = XDR.Translator.Serializer.LoadString(stream, "utf-8");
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


	/// <summary>
	///Đây là một phản hồi tin nhắn được nhận sau khi nhận được <see cref="ReqJpDrametorChargeCoin" /> tin nhắn.
	/// </summary>
	public sealed class AnsJpDrametorChargeCoin : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// ID của thông điệp này.
		/// </summary>
		public const int nMsgID = 65282330;

		/// <summary>
		/// Tiêu đề tin trả lời.
		/// </summary>
		public AnsHeader header = new AnsHeader();

		/// <summary>
		/// Đây là kết quả phản hồi của yêu cầu khấu trừ.
		/// </summary>
		public string rtnCd; // encoding: utf-8

		/// <summary>
		/// Đây là ID giao dịch trong Drametor.
		/// </summary>
		public string rtnPaySeq; // encoding: utf-8

		/// <summary>
		/// Đây là số tiền được chuyển đổi khi sạc.
		/// </summary>
		public long chrg1Amt;

		/// <summary>
		/// Đây là số tiền nghỉ giải lao khi tính tiền.
		/// </summary>
		public long chrg2Amt;

		/// <summary>
		/// Đây là số tiền thanh toán khi tính phí.
		/// </summary>
		public long chrg3Amt;

		/// <summary>
		/// Nó là số tiền được thanh toán khi sạc.
		/// </summary>
		public long chrg4Amt;

		/// <summary>
		/// Đây là số tiền được trừ trong quá trình khấu trừ.
		/// </summary>
		public long minusAmt;

		/// <summary>
		/// Đây là số tiền dư sau khi sạc.
		/// </summary>
		public long chrg1Bal;

		/// <summary>
		/// Đây là số tiền dư sau khi sạc.
		/// </summary>
		public long chrg2Bal;

		/// <summary>
		/// Đây là số dư sau khi tính phí.
		/// </summary>
		public long chrg3Bal;

		/// <summary>
		/// Nó là một số dư mà anh ấy để sạc.
		/// </summary>
		public long chrg4Bal;

		/// <summary>
		/// Đây là số dư sau khi khấu trừ.
		/// </summary>
		public long minusBal;

		/// <summary>
		/// Trường này là trường dành riêng để mở rộng.
		/// </summary>
		public string reserved; // encoding: utf-8

		private bool bSubMessageFlag;

		/// <summary>
		/// Hàm khởi tạo.
		/// </summary>
		public AnsJpDrametorChargeCoin()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID; // 65282330
		}

		public override string GetName()
		{
			return "AnsJpDrametorChargeCoin";
		}

		/// <summary>
		/// Nhận chiều dài của thông điệp này.
		/// </summary>
		/// <returns>Chiều dài (tính bằng byte) của tin nhắn này.</returns>
		public override int GetLength()
		{
			int nLength = 0;

			if (!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}

			nLength += XDR.Translator.Serializer.GetMessageLength(header);
			// The two strings come right after the header, before any amount. Amounts follow in
			// the order chrg1..chrg4 then minusAmt, and the balances follow in the same pattern
			// ending with minusBal.
			nLength += XDR.Translator.Serializer.GetStringLength(rtnCd, "utf-8");
			nLength += XDR.Translator.Serializer.GetStringLength(rtnPaySeq, "utf-8");
			nLength += XDR.Translator.Serializer.GetLongLength(chrg1Amt);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg2Amt);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg3Amt);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg4Amt);
			nLength += XDR.Translator.Serializer.GetLongLength(minusAmt);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg1Bal);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg2Bal);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg3Bal);
			nLength += XDR.Translator.Serializer.GetLongLength(chrg4Bal);
			nLength += XDR.Translator.Serializer.GetLongLength(minusBal);
			nLength += XDR.Translator.Serializer.GetStringLength(reserved, "utf-8");
			return nLength;
		}

		/// <summary>
		/// Ghi thông điệp này vào một suối XDR.
		/// </summary>
		/// <param name="stream">Các XDR suối để viết các thông điệp vào.</param>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			XDR.Translator.Serializer.SaveMessage(stream, header);
			// The write order must match GetLength and Load exactly. The twelve consecutive longs
			// have no field tags, so any reorder goes undetected on the wire.
			XDR.Translator.Serializer.SaveString(stream, rtnCd, "utf-8");
			XDR.Translator.Serializer.SaveString(stream, rtnPaySeq, "utf-8");
			XDR.Translator.Serializer.SaveLong(stream, chrg1Amt);
			XDR.Translator.Serializer.SaveLong(stream, chrg2Amt);
			XDR.Translator.Serializer.SaveLong(stream, chrg3Amt);
			XDR.Translator.Serializer.SaveLong(stream, chrg4Amt);
			XDR.Translator.Serializer.SaveLong(stream, minusAmt);
			XDR.Translator.Serializer.SaveLong(stream, chrg1Bal);
			XDR.Translator.Serializer.SaveLong(stream, chrg2Bal);
			XDR.Translator.Serializer.SaveLong(stream, chrg3Bal);
			XDR.Translator.Serializer.SaveLong(stream, chrg4Bal);
			XDR.Translator.Serializer.SaveLong(stream, minusBal);
			XDR.Translator.Serializer.SaveString(stream, reserved, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new XDR.XDRException("AnsJpDrametorChargeCoin.Load() - Invalid message identifier");
				}
			}

			// The header is loaded first, then rtnCd and rtnPaySeq, then the five amounts and the
			// five balances by position.
			XDR.Translator.Serializer.LoadMessage(stream, header);
			rtnCd = XDR.Translator.Serializer.LoadString(stream, "utf-8");
			rtnPaySeq = XDR.Translator.Serializer.LoadString(stream, "utf-8");
			// The amounts and balances are read strictly by position. An out-of-order line here
			// would assign, for example, a balance into an amount field without any error.
			chrg1Amt = XDR.Translator.Serializer.LoadLong(stream);
			chrg2Amt = XDR.Translator.Serializer.LoadLong(stream);
			chrg3Amt = XDR.Translator.Serializer.LoadLong(stream);
			chrg4Amt = XDR.Translator.Serializer.LoadLong(stream);
			minusAmt = XDR.Translator.Serializer.LoadLong(stream);
			chrg1Bal = XDR.Translator.Serializer.LoadLong(stream);
			chrg2Bal = XDR.Translator.Serializer.LoadLong(stream);
			chrg3Bal = XDR.Translator.Serializer.LoadLong(stream);
			chrg4Bal = XDR.Translator.Serializer.LoadLong(stream);
			minusBal = XDR.Translator.Serializer.LoadLong(stream);
			reserved = XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
