/*
 * Request message with a header and the fields serviceDomain, oAuthProvider, gameNo, machineID,
 * mac, udid and reserved, with the strings encoded as UTF-8. GetLength computes the byte count,
 * and Save writes and Load reads in one shared order: the optional message id, the header, then
 * the fields as listed. The sub-message flag is stored per instance and decides whether the id
 * leads that sequence.
 */
namespace RENRELIA.nomad_1_3
{
	
	public sealed class ReqToastReleaseDevice : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Load compares this value with the first Int32 it reads and throws XDRException on a
		/// mismatch.
		/// </summary>
		public const int nMsgID = 176880954;
		
		/// <summary>
		/// False by default, so a newly built message is treated as top-level and carries its id.
		/// </summary>
		private bool bSubMessageFlag = false;
		
		public System.String serviceDomain = null;
		public System.String oAuthProvider = null;
		public System.Int32 gameNo = (System.Int32) 0;
		public System.String machineID = null;
		public System.String mac = null;
		public System.String udid = null;
		public System.String reserved = null;
		
		/// <summary>
		/// Declared after the payload fields but serialized straight after the id.
		/// </summary>
		public ReqHeader header = new ReqHeader();
		
		/// <summary>message constructor</summary>
		public ReqToastReleaseDevice()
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
			return "ReqToastReleaseDevice";
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getLength"/>
		public override int GetLength()
		{
			// For a top-level message the size is the id length, plus the header length, six
			// string lengths and one int length. With the flag set, the id length is left out.
			int size = 0;
			
			// add header size 
			if (bSubMessageFlag == false)
			{
				// nMsgID
				size += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			
			size += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(oAuthProvider, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetIntLength(gameNo);
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(machineID, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(mac, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(udid, "utf-8");
			// reserved is counted last, matching its last place in Save and Load.
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(reserved, "utf-8");
			return size;
		}
		
		
		/// <seealso cref="RENRELIA.XDR.IMessage.save"/>
		public override void Save(System.IO.BinaryWriter stream)
		{
			// This uses the same flag check as GetLength. If the two checks disagreed, the
			// declared size would differ from the bytes actually written.
			if (bSubMessageFlag == false)
			{
				// nMsgID
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oAuthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveInt(stream, gameNo);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, machineID, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, mac, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, udid, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, reserved, "utf-8");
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
					// Thrown before the header or any field is touched, which leaves the instance
					// as it was.
					throw new RENRELIA.XDR.XDRException("ReqToastReleaseDevice.Load() - Invalid message identifier");
				}
			}
			
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oAuthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			// gameNo is read as an int between the second and third strings, just as Save wrote
			// it.
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
			machineID = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			mac = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			udid = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			reserved = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
