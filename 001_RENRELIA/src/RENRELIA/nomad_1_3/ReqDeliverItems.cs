/*
 * Defines a request message carrying two member numbers, a game number, four lists of per-item
 * values and five request strings. Each list goes out as a big-endian int count followed by its
 * elements, while strings and scalars go through Serializer. GetLength, Save and Load all follow
 * one fixed order. GetLength must mirror Save exactly, adding sizeof(int) for every list count, so
 * a caller can size a buffer before writing. The sub-message flag controls whether the message ID
 * prefix is present.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqDeliverItems : IMessage
	{
		public const int nMsgID = 204093914;

		//================================================================
		// TLV list
		//================================================================
		public 	ReqHeader	header		= new ReqHeader();
		public 	long	memberNo;
		/// <summary>
		/// Placed right after memberNo on the wire; since both are longs, swapping the two Load
		/// assignments would silently exchange the member numbers rather than fail.
		/// </summary>
		public 	long	sentMemberNo;
		public 	int	gameNo;
		/// <summary>
		/// itemIds, itemNames, quantities and duplicateUseCodes each carry their own count, and
		/// nothing here checks that they hold the same number of entries.
		/// </summary>
		public 	List<string>	itemIds		= new List<string>();
		public 	List<string>	itemNames		= new List<string>();
		public 	List<int>	quantities		= new List<int>();
		public 	List<string>	duplicateUseCodes		= new List<string>();
		public 	string	requestKey;
		public 	string	requestReasonCode;
		public 	string	requestReasonDetail;
		public 	string	requestIp;
		public 	string	managerEmployeeNumber;      

		private bool bSubMessageFlag;

		//================================================================
		//  Constructor
		//================================================================
		public ReqDeliverItems() 
		{ 
			bSubMessageFlag = false; 
		}
        
		//================================================================
		//  OverridedFunctions
		//================================================================
		public override int GetID() { return ReqDeliverItems.nMsgID; }
		public override string GetName() { return "ReqDeliverItems"; }
	    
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
			length += Serializer.GetLongLength(sentMemberNo);
			length += Serializer.GetIntLength(gameNo);
			{
				// Four bytes for the list's count prefix, matching the raw stream.Write of the
				// count in Save, so an empty list still adds 4.
				length += sizeof(int);
				foreach(string isItemIdsSubscript in itemIds)
				{	
					length += Serializer.GetStringLength(isItemIdsSubscript, "utf-8");
				}
			}
			{
				length += sizeof(int);
				foreach(string isItemNamesSubscript in itemNames)
				{	
					length += Serializer.GetStringLength(isItemNamesSubscript, "utf-8");
				}
			}
			{
				// Quantities are ints, so each element is sized with GetIntLength rather than a
				// string length.
				length += sizeof(int);
				foreach(int isQuantitiesSubscript in quantities)
				{	
					length += Serializer.GetIntLength(isQuantitiesSubscript);
				}
			}
			{
				length += sizeof(int);
				foreach(string isDuplicateUseCodesSubscript in duplicateUseCodes)
				{	
					length += Serializer.GetStringLength(isDuplicateUseCodesSubscript, "utf-8");
				}
			}
			// Each of the five request strings is measured with the same utf-8 encoding name that
			// Save passes when writing it.
			length += Serializer.GetStringLength(requestKey, "utf-8");
			length += Serializer.GetStringLength(requestReasonCode, "utf-8");
			length += Serializer.GetStringLength(requestReasonDetail, "utf-8");
			length += Serializer.GetStringLength(requestIp, "utf-8");
			length += Serializer.GetStringLength(managerEmployeeNumber, "utf-8");
	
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
			Serializer.SaveLong(stream, sentMemberNo);
			Serializer.SaveInt(stream, gameNo);
			{
				// The count goes out in network byte order through HostToNetworkOrder, like the
				// message ID, and Load reverses it with NetworkToHostOrder; for itemIds holding
				// two entries, the stream gets the count 2 followed by two encoded strings.
				stream.Write(IPAddress.HostToNetworkOrder(itemIds.Count));
				foreach(string isItemIdsSubscript in itemIds)
				{	
					Serializer.SaveString(stream, isItemIdsSubscript, "utf-8");
				}
			}
			{
				stream.Write(IPAddress.HostToNetworkOrder(itemNames.Count));
				foreach(string isItemNamesSubscript in itemNames)
				{	
					Serializer.SaveString(stream, isItemNamesSubscript, "utf-8");
				}
			}
			{
				stream.Write(IPAddress.HostToNetworkOrder(quantities.Count));
				foreach(int isQuantitiesSubscript in quantities)
				{	
					Serializer.SaveInt(stream, isQuantitiesSubscript);
				}
			}
			{
				stream.Write(IPAddress.HostToNetworkOrder(duplicateUseCodes.Count));
				foreach(string isDuplicateUseCodesSubscript in duplicateUseCodes)
				{	
					Serializer.SaveString(stream, isDuplicateUseCodesSubscript, "utf-8");
				}
			}
			Serializer.SaveString(stream, requestKey, "utf-8");
			Serializer.SaveString(stream, requestReasonCode, "utf-8");
			Serializer.SaveString(stream, requestReasonDetail, "utf-8");
			Serializer.SaveString(stream, requestIp, "utf-8");
			Serializer.SaveString(stream, managerEmployeeNumber, "utf-8");
		}
	
		//================================================================
		//  Load 
		//================================================================
		public override void Load(BinaryReader stream)
		{
			if(bSubMessageFlag == false) 			
			{
				// The ID is read and checked before anything else, so a stream holding another
				// message type fails here with XDRException instead of being read into the fields.
				int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				
				if(nMessageID != nMsgID)
				{ 
					throw new XDRException("ReqDeliverItems.Load() - Invalid message identifier"); 	
				}
			}
			
			Serializer.LoadMessage(stream, header);
			memberNo = Serializer.LoadLong(stream);
			sentMemberNo = Serializer.LoadLong(stream);
			gameNo = Serializer.LoadInt(stream);
				{
					// Clearing first lets an instance be reused for several Load calls without
					// entries from the previous message piling up.
					itemIds.Clear();
					// A count of zero or a negative value makes the loop below run zero times and
					// leaves the list empty.
					int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
					for(int i=0; i<count; i++) 
					{
						string isItemIdsSubscript;
						
						isItemIdsSubscript = Serializer.LoadString(stream, "utf-8");
						
						itemIds.Add(isItemIdsSubscript);
					}
				}

				{
					itemNames.Clear();
					int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
					for(int i=0; i<count; i++) 
					{
						string isItemNamesSubscript;
						
						isItemNamesSubscript = Serializer.LoadString(stream, "utf-8");
						
						itemNames.Add(isItemNamesSubscript);
					}
				}

				{
					quantities.Clear();
					int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
					for(int i=0; i<count; i++) 
					{
						int isQuantitiesSubscript;
						
						isQuantitiesSubscript = Serializer.LoadInt(stream);
						
						quantities.Add(isQuantitiesSubscript);
					}
				}

				{
					duplicateUseCodes.Clear();
					int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
					for(int i=0; i<count; i++) 
					{
						string isDuplicateUseCodesSubscript;
						
						isDuplicateUseCodesSubscript = Serializer.LoadString(stream, "utf-8");
						
						duplicateUseCodes.Add(isDuplicateUseCodesSubscript);
					}
				}
			// The five strings follow the four lists in exactly the order Save writes them; moving
			// any one of these lines would feed one field's bytes into another.
			requestKey = Serializer.LoadString(stream, "utf-8");
			requestReasonCode = Serializer.LoadString(stream, "utf-8");
			requestReasonDetail = Serializer.LoadString(stream, "utf-8");
			requestIp = Serializer.LoadString(stream, "utf-8");
			managerEmployeeNumber = Serializer.LoadString(stream, "utf-8");
		}

	    public override void	SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
		public override bool	GetSubMessageFlag() { return bSubMessageFlag; }
	}
}
