/*
 * Request message that combines a header, eight UTF-8 strings, a game number and three nested
 * messages: oAuthProfile, oAuthData and biData. GetLength, Save and Load follow one sequence: the
 * optional message id, then header, serviceDomain, oAuthProvider, gameNo, machineID, mac, udid,
 * clientID, endpoint and reserved, and finally the three nested messages. The nested objects are
 * sized, written and read through the Serializer's message helpers, so their inner layout is
 * defined by their own classes. The sub-message flag controls only this message's own leading id.
 */
namespace RENRELIA.nomad_1_3
{
	
	public sealed class ReqToastMappingDeviceToIdpId : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Written before everything else unless the sub-message flag is set. Load rejects any
		/// other value with XDRException.
		/// </summary>
		public const int nMsgID = 234809002;
		
		/// <summary>
		/// When true, this message's id is skipped in all three serialization methods. The flag is
		/// per instance and is separate from any flag held by the nested messages.
		/// </summary>
		private bool bSubMessageFlag = false;
		
		public System.String serviceDomain = null;
		public System.String oAuthProvider = null;
		public System.Int32 gameNo = (System.Int32) 0;
		public System.String machineID = null;
		public System.String mac = null;
		public System.String udid = null;
		public System.String clientID = null;
		public System.String endpoint = null;
		public System.String reserved = null;
		
		public ReqHeader header = new ReqHeader();
		/// <summary>
		/// The nested messages are created up front so that a new request can be sized and saved
		/// without assigning them first.
		/// </summary>
		public ToastLoginReqOAuthProfile oAuthProfile = new ToastLoginReqOAuthProfile();
		public ToastLoginReqOAuthData oAuthData = new ToastLoginReqOAuthData();
		public ToastLoginReqBiData biData = new ToastLoginReqBiData();
		
		/// <summary>message constructor</summary>
		public ReqToastMappingDeviceToIdpId()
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
			return "ReqToastMappingDeviceToIdpId";
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getLength"/>
		public override int GetLength()
		{
			// For a top-level message the total is the id length, plus the header length, eight
			// string lengths, one int length, and three nested message lengths.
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
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(clientID, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(endpoint, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(reserved, "utf-8");
			// Nested message sizes are added after all the scalar fields, which matches their
			// position in Save and Load.
			size += RENRELIA.XDR.Translator.Serializer.GetMessageLength(oAuthProfile);
			size += RENRELIA.XDR.Translator.Serializer.GetMessageLength(oAuthData);
			size += RENRELIA.XDR.Translator.Serializer.GetMessageLength(biData);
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
			
			// The header follows the id directly, ahead of every string, in Save as well as in
			// Load.
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oAuthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveInt(stream, gameNo);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, machineID, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, mac, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, udid, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, clientID, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, endpoint, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, reserved, "utf-8");
			// The nested messages come after reserved. Keeping them in the same place in all three
			// methods keeps each read aligned with the matching write.
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, oAuthProfile);
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, oAuthData);
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, biData);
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
					// Thrown before anything else is read, so a mismatched stream leaves every
					// field as it was.
					throw new RENRELIA.XDR.XDRException("ReqToastMappingDeviceToIdpId.Load() - Invalid message identifier");
				}
			}
			
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oAuthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
			machineID = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			mac = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			udid = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			clientID = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			endpoint = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			reserved = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			// The fields are passed rather than assigned, so the same nested instances are still
			// held after Load returns.
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, oAuthProfile);
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, oAuthData);
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, biData);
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
