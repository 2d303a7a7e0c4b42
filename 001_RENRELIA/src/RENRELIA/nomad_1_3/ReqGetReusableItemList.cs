/*
 * Defines a request message carrying a member number and a game number, written and read in a
 * fixed binary order: optional message ID, header, memberNo, gameNo. GetLength sums the same items
 * Save writes, so the byte count can be known in advance, and Load reads them back in that order.
 * The layout matches ReqCheckItems; only nMsgID tells the two apart on the wire.
 */
using System.Net;
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetReusableItemList : IMessage
	{
		/// <summary>
		/// Written big-endian ahead of the payload when the message is top-level, and checked by
		/// Load.
		/// </summary>
		public const int nMsgID = 111435786;
		
		//================================================================
		// TLV
		//================================================================
		public	ReqHeader	header		= new ReqHeader();
		public	long	memberNo;
		public	int	gameNo;

		private bool bSubMessageFlag;

		//================================================================
		//  Constructor
		//================================================================
		public ReqGetReusableItemList() 
		{ 
			bSubMessageFlag = false; 
		}
        
		//================================================================
		//  OverridedFunctions
		//================================================================
		public override int GetID() { return ReqGetReusableItemList.nMsgID; }
		public override string GetName() { return "ReqGetReusableItemList"; }
	    
		//================================================================
		//  GetLength
		//================================================================
		public override int GetLength()
		{
			int length = 0;
	
			// A nested message carries no ID, so its length is only the header plus the two
			// scalars.
			if(bSubMessageFlag == false)
			{ 
				length += Serializer.GetIntLength(nMsgID);     
			}
			
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetLongLength(memberNo);
			length += Serializer.GetIntLength(gameNo);
	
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
		}
	
		//================================================================
		//  Load 
		//================================================================
		public override void Load(BinaryReader stream)
		{
			if(bSubMessageFlag == false)
			{
				int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				
				// A mismatch throws XDRException before the header or any field has been read from
				// the stream.
				if(nMessageID != nMsgID)
				{
					throw new XDRException("ReqGetReusableItemList.Load() - Invalid message identifier");
				}
			}
			
			// The header instance from the field initializer is passed rather than reassigned, so
			// it must exist when Load runs.
			Serializer.LoadMessage(stream, header);
			memberNo = Serializer.LoadLong(stream);
			gameNo = Serializer.LoadInt(stream);
		}

	    public override void	SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
		public override bool	GetSubMessageFlag() { return bSubMessageFlag; }
	}
}
