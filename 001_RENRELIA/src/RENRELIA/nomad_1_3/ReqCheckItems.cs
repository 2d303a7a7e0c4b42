/*
 * Defines a request message that carries a member number and a game number and converts to and
 * from a binary stream. GetLength predicts the byte count Save will write, and Load reads the
 * fields back in the same order Save wrote them: optional message ID, header, memberNo, gameNo.
 * The sub-message flag is off by default and decides whether a 4-byte big-endian message ID leads
 * the payload. Writer and reader must set it the same way, or every later field shifts by four
 * bytes.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqCheckItems : IMessage
	{
		/// <summary>
		/// Message identifier that is written first when the message stands alone, and that Load
		/// compares against to reject a stream holding a different message type.
		/// </summary>
		public const int nMsgID = 121057530;

		//================================================================
		// TLV list
		//================================================================
		public 	ReqHeader	header		= new ReqHeader();
		public 	long	memberNo;
		public 	int	gameNo;      

		/// <summary>
		/// When true, the message is nested inside another and carries no ID prefix; GetLength,
		/// Save and Load all check this flag.
		/// </summary>
		private bool bSubMessageFlag;

		//================================================================
		//  Constructor
		//================================================================
		public ReqCheckItems() 
		{ 
			bSubMessageFlag = false; 
		}
        
		//================================================================
		//  OverridedFunctions
		//================================================================
		public override int GetID() { return ReqCheckItems.nMsgID; }
		public override string GetName() { return "ReqCheckItems"; }
	    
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
				
				if(nMessageID != nMsgID)
				{ 
					throw new XDRException("ReqCheckItems.Load() - Invalid message identifier"); 	
				}
			}
			
			Serializer.LoadMessage(stream, header);
			memberNo = Serializer.LoadLong(stream);
			gameNo = Serializer.LoadInt(stream);
		}

	    public override void	SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
		public override bool	GetSubMessageFlag() { return bSubMessageFlag; }
	}
}
