/*
 * Request message holding a header and four UTF-8 strings: serviceDomain, deviceKey, upperKey and
 * lowerKey. GetLength, Save and Load handle the same order, which is the optional message id, then
 * the header, then the four strings, so the computed size matches the bytes written.
 * SetSubMessageFlag controls whether the id belongs to that sequence.
 */
namespace RENRELIA.nomad_1_3
{
	
	public sealed class ReqToastGetValidDeviceKey : RENRELIA.XDR.IMessage
	{
		public const int nMsgID = 26363306;
		
		/// <summary>
		/// When true, the id is left out of GetLength, Save and Load alike, which keeps the three
		/// consistent.
		/// </summary>
		private bool bSubMessageFlag = false;
		
		public System.String serviceDomain = null;
		public System.String deviceKey = null;
		public System.String upperKey = null;
		public System.String lowerKey = null;
		
		/// <summary>
		/// Serialized right after the id, even though it is declared after the strings.
		/// </summary>
		public ReqHeader header = new ReqHeader();
		
		/// <summary>message constructor</summary>
		public ReqToastGetValidDeviceKey()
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
			return "ReqToastGetValidDeviceKey";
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
			
			// Each string adds whatever GetStringLength reports for its UTF-8 form. Any change to
			// the encoding name must also be made in Save and Load.
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(serviceDomain, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(deviceKey, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(upperKey, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(lowerKey, "utf-8");
			return size;
		}
		
		
		/// <seealso cref="RENRELIA.XDR.IMessage.save"/>
		public override void Save(System.IO.BinaryWriter stream)
		{
			// Only a top-level message starts with its id. It is written big-endian so that
			// NetworkToHostOrder in Load restores the same value.
			if (bSubMessageFlag == false)
			{
				// nMsgID
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, deviceKey, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, upperKey, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, lowerKey, "utf-8");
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
					// A wrong id aborts the read before the header or any string is touched.
					throw new RENRELIA.XDR.XDRException("ReqToastGetValidDeviceKey.Load() - Invalid message identifier");
				}
			}
			
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			
			// The keys are read in the order Save wrote them. Reordering these lines would hand
			// one key's bytes to another field.
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			deviceKey = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			upperKey = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			lowerKey = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
