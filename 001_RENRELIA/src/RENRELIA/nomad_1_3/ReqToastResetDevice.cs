/*
 * Request message whose fields and wire layout match ReqToastReleaseDevice field for field. Only
 * nMsgID and the name differ, so for a top-level message the id checked in Load is the only thing
 * that tells the two apart. GetLength, Save and Load share one order: the optional id, then
 * header, serviceDomain, oAuthProvider, gameNo, machineID, mac, udid and reserved. The sub-message
 * flag decides whether the id is present.
 */
namespace RENRELIA.nomad_1_3
{
	
	public sealed class ReqToastResetDevice : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Must differ from the id of any message with the same layout. Otherwise Load would accept
		/// either message in place of the other.
		/// </summary>
		public const int nMsgID = 227751146;
		
		/// <summary>
		/// When true, no id is written or checked, so a nested instance cannot be told apart from a
		/// ReqToastReleaseDevice by its bytes.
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
		/// Initialized here so that GetLength and Save can run on a new instance without further
		/// setup.
		/// </summary>
		public ReqHeader header = new ReqHeader();
		
		/// <summary>message constructor</summary>
		public ReqToastResetDevice()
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
			return "ReqToastResetDevice";
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getLength"/>
		public override int GetLength()
		{
			// For a top-level message the size is the id length, plus the header length, six
			// string lengths and the int length of gameNo.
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
			// The device strings follow gameNo in the same order that Save writes them and Load
			// reads them.
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(machineID, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(mac, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(udid, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(reserved, "utf-8");
			return size;
		}
		
		
		/// <seealso cref="RENRELIA.XDR.IMessage.save"/>
		public override void Save(System.IO.BinaryWriter stream)
		{
			// The id is written big-endian only when the message is not nested, which mirrors the
			// check in GetLength.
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
					// Thrown before any field is assigned, so a failed Load does not leave the
					// instance partly overwritten.
					throw new RENRELIA.XDR.XDRException("ReqToastResetDevice.Load() - Invalid message identifier");
				}
			}
			
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			
			// Every string is decoded with the same encoding name used to write it.
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oAuthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
