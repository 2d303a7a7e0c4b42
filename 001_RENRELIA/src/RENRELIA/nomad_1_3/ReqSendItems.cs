/*
 * Defines a request message with a member number, a game number and two strings, remark and
 * requestIp, serialized in a fixed order: optional message ID, header, memberNo, gameNo, remark,
 * requestIp. GetLength, Save and Load each follow that order and pass the utf-8 encoding name to
 * Serializer for both strings. The sub-message flag decides whether the ID prefix is written and
 * checked.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqSendItems : IMessage
	{
		public const int nMsgID = 126474874;

		//================================================================
		// TLV list
		//================================================================
		public 	ReqHeader	header		= new ReqHeader();
		public 	long	memberNo;
		public 	int	gameNo;
		/// <summary>
		/// remark and requestIp have no initializer, so they stay null until they are set or
		/// loaded.
		/// </summary>
		public 	string	remark;
		public 	string	requestIp;      

		private bool bSubMessageFlag;

		//================================================================
		//  Constructor
		//================================================================
		public ReqSendItems() 
		{ 
			bSubMessageFlag = false; 
		}
        
		//================================================================
		//  OverridedFunctions
		//================================================================
		public override int GetID() { return ReqSendItems.nMsgID; }
		public override string GetName() { return "ReqSendItems"; }
	    
		//================================================================
		//  GetLength
		//================================================================
		public override int GetLength()
		{
			int length = 0;
	
			if(bSubMessageFlag == false)
			{ 
				length += Serializer.GetIntLength(nMsgID);     
			}
			
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetLongLength(memberNo);
			length += Serializer.GetIntLength(gameNo);
			// Both strings are measured with the same utf-8 encoding name Save uses, so the
			// measured encoding matches the one written.
			length += Serializer.GetStringLength(remark, "utf-8");
			length += Serializer.GetStringLength(requestIp, "utf-8");
	
			return length;
		}
	
		//================================================================
		//  Save
		//================================================================
		public override void Save(BinaryWriter stream)
		{
			if(bSubMessageFlag == false)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, memberNo);
			Serializer.SaveInt(stream, gameNo);
			// remark must stay before requestIp here and in Load; both are strings, so swapping
			// the order on one side would silently exchange their values rather than fail.
			Serializer.SaveString(stream, remark, "utf-8");
			Serializer.SaveString(stream, requestIp, "utf-8");
		}
	
		//================================================================
		//  Load 
		//================================================================
		public override void Load(BinaryReader stream)
		{
			if(bSubMessageFlag == false) 			
			{
				// Read as a big-endian int and converted back to host order before it is compared
				// with nMsgID; a mismatch throws.
				int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				
				if(nMessageID != nMsgID)
				{ 
					throw new XDRException("ReqSendItems.Load() - Invalid message identifier"); 	
				}
			}
			
			Serializer.LoadMessage(stream, header);
			memberNo = Serializer.LoadLong(stream);
			gameNo = Serializer.LoadInt(stream);
			remark = Serializer.LoadString(stream, "utf-8");
			requestIp = Serializer.LoadString(stream, "utf-8");
		}

	    public override void	SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
		public override bool	GetSubMessageFlag() { return bSubMessageFlag; }
	}
}
