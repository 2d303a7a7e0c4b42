/*
 * Defines a request message with the same wire layout as ReqCheckItems, except that its long field
 * is sentMemberNo, so only the leading message ID tells the two apart on the wire. Save writes an
 * optional ID, the header, sentMemberNo and gameNo. Load reads them back in that order, and
 * GetLength sums their sizes. When the sub-message flag is set, the ID is neither written nor
 * checked, so the type has to be known from context.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqCheckItemsBySender : IMessage
	{
		/// <summary>
		/// Distinct from ReqCheckItems.nMsgID; Load throws XDRException if the first big-endian int
		/// it reads differs from this value, before any field is touched.
		/// </summary>
		public const int nMsgID = 14757530;

		//================================================================
		// TLV list
		//================================================================
		public 	ReqHeader	header		= new ReqHeader();
		public 	long	sentMemberNo;
		public 	int	gameNo;      

		private bool bSubMessageFlag;

		//================================================================
		//  Constructor
		//================================================================
		public ReqCheckItemsBySender() 
		{ 
			bSubMessageFlag = false; 
		}
        
		//================================================================
		//  OverridedFunctions
		//================================================================
		public override int GetID() { return ReqCheckItemsBySender.nMsgID; }
		public override string GetName() { return "ReqCheckItemsBySender"; }
	    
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
			length += Serializer.GetLongLength(sentMemberNo);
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
			Serializer.SaveLong(stream, sentMemberNo);
			Serializer.SaveInt(stream, gameNo);
		}
	
		//================================================================
		//  Load 
		//================================================================
		public override void Load(BinaryReader stream)
		{
			// Only a top-level message carries the ID, so a nested one goes straight to the
			// header; if writer and reader disagree on the flag, the reader would take the
			// header's first four bytes as the ID.
			if(bSubMessageFlag == false) 			
			{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			
			if(nMessageID != nMsgID)
			{ 
				throw new XDRException("ReqCheckItemsBySender.Load() - Invalid message identifier"); 	
			}
			}
			
			// The header object from the field initializer is passed here rather than reassigned,
			// so it must not be null when Load runs.
			Serializer.LoadMessage(stream, header);
			sentMemberNo = Serializer.LoadLong(stream);
			gameNo = Serializer.LoadInt(stream);
		}

	    public override void	SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
		public override bool	GetSubMessageFlag() { return bSubMessageFlag; }
	}
}
