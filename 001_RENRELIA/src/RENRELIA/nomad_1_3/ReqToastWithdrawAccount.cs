/*
 * Request message carrying a header, serviceDomain, oAuthProvider, gameNo, clientID, clientUUID
 * and token, with the strings encoded as UTF-8. GetLength sums the field sizes, and Save and Load
 * write and read the same order: the optional message id, the header, then the fields as listed.
 * The sub-message flag decides whether the leading id is part of that order.
 */
namespace RENRELIA.nomad_1_3
{
	
	public sealed class ReqToastWithdrawAccount : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Sent first in network byte order for a top-level message, and checked by Load against
		/// the value it reads.
		/// </summary>
		public const int nMsgID = 257179098;
		
		/// <summary>
		/// When true, GetLength, Save and Load all skip the id, so the flag must be set before any
		/// of them is called.
		/// </summary>
		private bool bSubMessageFlag = false;
		
		public System.String serviceDomain = null;
		public System.String oAuthProvider = null;
		public System.Int32 gameNo = (System.Int32) 0;
		public System.String clientID = null;
		public System.String clientUUID = null;
		public System.String token = null;
		
		/// <summary>
		/// Serialized immediately after the id, ahead of the string fields declared above it.
		/// </summary>
		public ReqHeader header = new ReqHeader();
		
		/// <summary>message constructor</summary>
		public ReqToastWithdrawAccount()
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
			return "ReqToastWithdrawAccount";
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getLength"/>
		public override int GetLength()
		{
			// For a top-level message the size is the id length, plus the header length, five
			// string lengths and one int length.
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
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(clientID, "utf-8");
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(clientUUID, "utf-8");
			// token is the last field counted, written and read, and it keeps that place in all
			// three methods.
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(token, "utf-8");
			return size;
		}
		
		
		/// <seealso cref="RENRELIA.XDR.IMessage.save"/>
		public override void Save(System.IO.BinaryWriter stream)
		{
			// The id is written only for a top-level message, which matches the size computed in
			// GetLength.
			if (bSubMessageFlag == false)
			{
				// nMsgID
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oAuthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveInt(stream, gameNo);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, clientID, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, clientUUID, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, token, "utf-8");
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
					// Thrown before the header is read, so none of this instance's fields change
					// on a mismatch.
					throw new RENRELIA.XDR.XDRException("ReqToastWithdrawAccount.Load() - Invalid message identifier");
				}
			}
			
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oAuthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			// gameNo is read as an int between oAuthProvider and clientID, as Save wrote it.
			// Reading it elsewhere would misalign every later string.
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
			clientID = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			clientUUID = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			token = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
