/*
 * Defines a delivery request whose wire layout matches ReqDeliverItems field for field and then
 * adds one more string list, itemGiveInfos, after managerEmployeeNumber; only the message ID tells
 * the two apart. GetLength, Save and Load walk the same fixed sequence: optional ID, header, two
 * member numbers, game number, four counted lists, five strings, then the final counted list. Each
 * list is a big-endian int count followed by its elements, so GetLength adds sizeof(int) per list
 * plus the length of every element. Setting the sub-message flag drops the ID prefix on write and
 * its check on read.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqDeliverItems2 : IMessage
	{
		/// <summary>
		/// Differs from ReqDeliverItems.nMsgID, so loading a top-level ReqDeliverItems stream into
		/// this class throws at the ID check instead of reading on to look for itemGiveInfos.
		/// </summary>
		public const int nMsgID = 186903658;

		//================================================================
		// TLV list
		//================================================================
		public 	ReqHeader	header		= new ReqHeader();
		public 	long	memberNo;
		public 	long	sentMemberNo;
		public 	int	gameNo;
		public 	List<string>	itemIds		= new List<string>();
		public 	List<string>	itemNames		= new List<string>();
		public 	List<int>	quantities		= new List<int>();
		public 	List<string>	duplicateUseCodes		= new List<string>();
		public 	string	requestKey;
		public 	string	requestReasonCode;
		public 	string	requestReasonDetail;
		public 	string	requestIp;
		public 	string	managerEmployeeNumber;
		/// <summary>
		/// Last field on the wire; keeping it after managerEmployeeNumber leaves every earlier
		/// field at the same position as in ReqDeliverItems.
		/// </summary>
		public 	List<string>	itemGiveInfos		= new List<string>();

		/// <summary>
		/// Defaults to false, so a newly constructed message is treated as top-level and writes its
		/// own ID.
		/// </summary>
		private bool bSubMessageFlag;

		//================================================================
		//  Constructor
		//================================================================
		public ReqDeliverItems2() 
		{ 
			bSubMessageFlag = false; 
		}
        
		//================================================================
		//  OverridedFunctions
		//================================================================
		public override int GetID() { return ReqDeliverItems2.nMsgID; }
		public override string GetName() { return "ReqDeliverItems2"; }
	    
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
				// Count prefix of 4 bytes per list; for an itemIds list of three strings, this
				// block adds 4 plus three GetStringLength results.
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
			length += Serializer.GetStringLength(requestKey, "utf-8");
			length += Serializer.GetStringLength(requestReasonCode, "utf-8");
			length += Serializer.GetStringLength(requestReasonDetail, "utf-8");
			length += Serializer.GetStringLength(requestIp, "utf-8");
			length += Serializer.GetStringLength(managerEmployeeNumber, "utf-8");
			{
				// The extra list is sized last to mirror Save; leaving this block out would make
				// GetLength short by 4 bytes plus the lengths of its strings.
				length += sizeof(int);
				foreach(string isItemGiveInfosSubscript in itemGiveInfos)
				{	
					length += Serializer.GetStringLength(isItemGiveInfosSubscript, "utf-8");
				}
			}
	
			return length;
		}
	
		//================================================================
		//  Save
		//================================================================
		public override void Save(BinaryWriter stream)
		{
			if(bSubMessageFlag == false) 			
			{
			// BinaryWriter.Write(int) writes four bytes, and HostToNetworkOrder makes them
			// big-endian whatever the machine's byte order.
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, memberNo);
			Serializer.SaveLong(stream, sentMemberNo);
			Serializer.SaveInt(stream, gameNo);
			{
				// Counts are taken from List.Count when Save runs, so entries added to a list
				// after GetLength was called change the number of bytes actually written.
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
			{
				// Written after the five strings; when itemGiveInfos is empty, only the count 0
				// goes out.
				stream.Write(IPAddress.HostToNetworkOrder(itemGiveInfos.Count));
				foreach(string isItemGiveInfosSubscript in itemGiveInfos)
				{	
					Serializer.SaveString(stream, isItemGiveInfosSubscript, "utf-8");
				}
			}
		}
	
		//================================================================
		//  Load 
		//================================================================
		public override void Load(BinaryReader stream)
		{
			if(bSubMessageFlag == false) 			
			{
			// Read as a big-endian int and converted to host order before it is compared with
			// nMsgID.
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			
			if(nMessageID != nMsgID)
			{ 
				throw new XDRException("ReqDeliverItems2.Load() - Invalid message identifier"); 	
			}
			}
			
			Serializer.LoadMessage(stream, header);
			memberNo = Serializer.LoadLong(stream);
			sentMemberNo = Serializer.LoadLong(stream);
			gameNo = Serializer.LoadInt(stream);
				{
					// Each list is cleared before it is filled, so reusing an instance for another
					// Load does not keep entries from the previous message.
					itemIds.Clear();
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
			// The strings are read after all four earlier lists, in the order Save wrote them.
			requestKey = Serializer.LoadString(stream, "utf-8");
			requestReasonCode = Serializer.LoadString(stream, "utf-8");
			requestReasonDetail = Serializer.LoadString(stream, "utf-8");
			requestIp = Serializer.LoadString(stream, "utf-8");
			managerEmployeeNumber = Serializer.LoadString(stream, "utf-8");
				{
					// The final list is read last; a zero or negative count leaves it empty
					// because the loop does not run.
					itemGiveInfos.Clear();
					int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
					for(int i=0; i<count; i++) 
					{
						string isItemGiveInfosSubscript;
						
						isItemGiveInfosSubscript = Serializer.LoadString(stream, "utf-8");
						
						itemGiveInfos.Add(isItemGiveInfosSubscript);
					}
				}
		}

	    /// <summary>
	    /// Set this before calling Save, Load or GetLength, since each of them reads the flag when
	    /// it runs.
	    /// </summary>
	    public override void	SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
		public override bool	GetSubMessageFlag() { return bSubMessageFlag; }
	}
}
