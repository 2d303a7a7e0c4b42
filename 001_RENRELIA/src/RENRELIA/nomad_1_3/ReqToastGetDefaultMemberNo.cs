/*
 * Request message made of a header, serviceDomain, oAuthProvider, gameNo and the strings
 * machineID, mac and udid, with every string encoded as UTF-8. GetLength sums the sizes, while
 * Save writes and Load reads one shared sequence: the optional message id, the header, then those
 * fields in the order listed. The header is declared after the payload fields but travels first,
 * so the wire order follows these methods rather than the declaration order. The sub-message flag
 * decides whether the leading id is included.
 */
namespace RENRELIA.nomad_1_3
{
	
	public sealed class ReqToastGetDefaultMemberNo : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Load checks this value against the first Int32 it reads and throws XDRException if they
		/// differ.
		/// </summary>
		public const int nMsgID = 26012090;
		
		/// <summary>
		/// Setting this to true when the message is nested drops the id from the size, the write
		/// and the read together.
		/// </summary>
		private bool bSubMessageFlag = false;
		
		public System.String serviceDomain = null;
		public System.String oAuthProvider = null;
		public System.Int32 gameNo = (System.Int32) 0;
		public System.String machineID = null;
		public System.String mac = null;
		public System.String udid = null;
		
		/// <summary>
		/// Initialized at construction, so a fresh message can be sized and written without
		/// assigning a header first.
		/// </summary>
		public ReqHeader header = new ReqHeader();
		
		/// <summary>message constructor</summary>
		public ReqToastGetDefaultMemberNo()
		{
			
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getID"/>
		public override int GetID()
		{
			return nMsgID;
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getName"/>
		public override System.String GetName()
		{
			return "ReqToastGetDefaultMemberNo";
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getLength"/>
		public override int GetLength()
		{
			int size = 0;
			
			// add header size 
			if (bSubMessageFlag == false)
			{
				// nMsgID
				size += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			
			size += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			
			// Each string is sized with the same encoding name that SaveString and LoadString use,
			// so the counted bytes match the written ones.
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(oAuthProvider, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetIntLength(gameNo);
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(machineID, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(mac, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(udid, "utf-8");
			return size;
		}
		
		
		/// <seealso cref="RENRELIA.XDR.IMessage.save"/>
		public override void Save(System.IO.BinaryWriter stream)
		{
			if (bSubMessageFlag == false)
			{
				// nMsgID
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oAuthProvider, "utf-8");
			// gameNo sits between the first two strings and the device strings. Moving it in one
			// method but not in the others would shift every later field.
			RENRELIA.XDR.Translator.Serializer.SaveInt(stream, gameNo);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, machineID, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, mac, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, udid, "utf-8");
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.load"/>
		public override void Load(System.IO.BinaryReader stream)
		{
			if (bSubMessageFlag == false)
			{
				// Incoming Data Check - nMsgID
				int inMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (inMsgID != nMsgID)
				{
					// The throw happens before the header or any field is read, so a rejected
					// stream leaves this instance unchanged.
					throw new RENRELIA.XDR.XDRException("ReqToastGetDefaultMemberNo.Load() - Invalid message identifier");
				}
			}
			
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			
			// Fields are assigned in the order Save wrote them. Swapping two of these lines would
			// put one string's bytes into another field.
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oAuthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
			machineID = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			mac = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			udid = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.SetSubMessageFlag"/>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.GetSubMessageFlag"/>
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
	
}
