/*
 * Request message holding a header, serviceDomain, oAuthProvider, gameNo and toastNo, with the
 * strings encoded as UTF-8. Save writes and Load reads one order, which is the optional message
 * id, the header, then the fields as listed, and GetLength counts the same items. The sub-message
 * flag decides whether the id is included.
 */
namespace RENRELIA.nomad_1_3
{
	
	public sealed class ReqWithdrawAccountForToast : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Load rejects any stream whose first Int32, converted from network order, differs from
		/// this value.
		/// </summary>
		public const int nMsgID = 79721018;
		
		/// <summary>
		/// When true, the message is nested, and its id is omitted from the size, the write and the
		/// read.
		/// </summary>
		private bool bSubMessageFlag = false;
		
		public System.String serviceDomain = null;
		public System.String oAuthProvider = null;
		public System.Int32 gameNo = (System.Int32) 0;
		/// <summary>
		/// Carried as a UTF-8 string rather than an integer like gameNo, so it is sized, written
		/// and read with the string helpers.
		/// </summary>
		public System.String toastNo = null;
		
		public ReqHeader header = new ReqHeader();
		
		/// <summary>message constructor</summary>
		public ReqWithdrawAccountForToast()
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
			return "ReqWithdrawAccountForToast";
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getLength"/>
		public override int GetLength()
		{
			// For a top-level message the size is the id length, plus the header length, three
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
			size += RENRELIA.XDR.Translator.Serializer.GetStringLength(toastNo, "utf-8");
			return size;
		}
		
		
		/// <seealso cref="RENRELIA.XDR.IMessage.save"/>
		public override void Save(System.IO.BinaryWriter stream)
		{
			// Writing the id depends on the same flag check as GetLength, which keeps the declared
			// size equal to the bytes written.
			if (bSubMessageFlag == false)
			{
				// nMsgID
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, serviceDomain, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, oAuthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveInt(stream, gameNo);
			RENRELIA.XDR.Translator.Serializer.SaveString(stream, toastNo, "utf-8");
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
					// Thrown before the header or any field is read, which leaves the instance
					// untouched.
					throw new RENRELIA.XDR.XDRException("ReqWithdrawAccountForToast.Load() - Invalid message identifier");
				}
			}
			
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			
			// Fields are read in the exact order Save wrote them, ending with toastNo.
			serviceDomain = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			oAuthProvider = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
			gameNo = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
			toastNo = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
